using Microsoft.Win32.SafeHandles;
using System.Runtime.CompilerServices;

namespace CyneRex.ProductsIntegration.Interop.SafeHandles;

public sealed class SafeJobHandle : SafeHandleZeroOrMinusOneIsInvalid
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override bool ReleaseHandle() => global::Interop.Kernel32.CloseHandle(handle);
}
