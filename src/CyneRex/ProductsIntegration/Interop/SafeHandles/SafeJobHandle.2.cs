/*
 * Wraps a Windows job object handle so the runtime closes it through kernel32 CloseHandle when
 * disposed or finalized; zero and -1 count as invalid.
 */
using Microsoft.Win32.SafeHandles;

namespace CyneRex.ProductsIntegration.Interop.SafeHandles
{
    // For more information see:
    // https://docs.microsoft.com/en-us/windows/win32/api/jobapi2/nf-jobapi2-createjobobjectw
    public sealed class SafeJobHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Passing true marks the handle as owned, so ReleaseHandle runs.
        /// </summary>
        public SafeJobHandle()
            : base(true)
        {
        }

        protected override bool ReleaseHandle() => global::Interop.Kernel32.CloseHandle(handle);
    }
}
