using System.Runtime.CompilerServices;

namespace Android.Sdk.Emulators
{
    internal class RealPhoneSettings
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RealPhoneSettings(RealPhone realPhone)
        {
            this.realPhone = realPhone;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetSystemLanguage(string language)
        {
            object controller = this.realPhone.ScrCpyController;
            // Returns false instead of throwing when no scrcpy controller is attached to the
            // phone.
            if (controller == null)
            {
                return false;
            }
            return ((ScrCpyLib.ScrCpyController)controller).SetLocale(language);
        }

        private RealPhone realPhone;
    }
}
