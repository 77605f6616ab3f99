using System;

namespace InstInterface.Requirements
{
    public partial class RedistributableRequirement
    {
        private static partial class NativeMethods
        {
            /// <summary>
            /// A 64-bit process runs on a 64-bit system; a 32-bit one does when Windows runs it
            /// under WOW64. Where kernel32 has no IsWow64Process the system is 32-bit.
            /// </summary>
            internal static bool Is64BitOperatingSystem()
            {
                if (IntPtr.Size == 8)
                {
                    return true;
                }
                IntPtr kernel = GetModuleHandle("kernel32.dll");
                if (kernel == IntPtr.Zero || GetProcAddress(kernel, "IsWow64Process") == IntPtr.Zero)
                {
                    return false;
                }
                bool isWow64;
                return IsWow64Process(GetCurrentProcess(), out isWow64) && isWow64;
            }
        }
    }
}
