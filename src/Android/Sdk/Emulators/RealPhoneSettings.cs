/*
 * Changes device settings on a RealPhone through its scrcpy controller, here setting the system
 * locale.
 */
namespace Android.Sdk.Emulators
{
    internal class RealPhoneSettings
    {
        private RealPhone _phone;

        public  RealPhoneSettings(RealPhone realPhone)
        {
            _phone = realPhone;
        }

        public bool SetSystemLanguage(string language)
        {
            // Returns false without calling SetLocale when the phone has no controller.
            object sc = _phone.ScrCpyController;
            return sc != null && ((ScrCpyLib.ScrCpyController)sc).SetLocale(language);
        }
    }
}
