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
            object obj = this.realPhone.ScrCpyController;
            // Returns false instead of throwing when no scrcpy controller is attached to the
            // phone.
            bool flag = obj == null;
            bool result;
            if (flag)
            {
                result = false;
            }
            else
            {
                result = ((ScrCpyLib.ScrCpyController)obj).SetLocale(language);
            }
            return result;
        }

        private RealPhone realPhone;
    }
}
