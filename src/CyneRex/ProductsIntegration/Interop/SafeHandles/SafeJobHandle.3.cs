using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace CyneRex.ProductsIntegration.Interop.SafeHandles
{
    /// <summary>
    /// Zero and -1 count as invalid, so ReleaseHandle runs only for a real handle.
    /// </summary>
    public sealed class SafeJobHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// true makes this instance own the handle and close it on release.
        /// </summary>
        public SafeJobHandle()
            : base(true)
        {
        }

        public SafeJobHandle(IntPtr handle)
            : base(true)
        {
            SetHandle(handle);
        }

        //
        // Summary:
        //     Executes the code required to free the handle.
        //
        // Returns:
        //     true if the handle is released successfully; otherwise, in the event of a catastrophic
        //     failure, false. In this case, it generates a ReleaseHandleFailed Managed Debugging
        //     Assistant.
        protected override bool ReleaseHandle()
        {
            return global::Interop.Kernel32.CloseHandle(handle);
        }
    }
}
