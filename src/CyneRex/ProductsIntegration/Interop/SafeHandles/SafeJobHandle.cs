/*
 * Wraps a native handle so the runtime closes it with CloseHandle; handle values zero and minus
 * one count as invalid.
 */
namespace CyneRex.ProductsIntegration.Interop.SafeHandles
{
	using Microsoft.Win32.SafeHandles;
	using System.Runtime.CompilerServices;

	public sealed class SafeJobHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override bool ReleaseHandle()
		{
			return global::Interop.Kernel32.CloseHandle(handle);
		}
	}
}
