/*
 * Prepares a ProcessStartInfo to launch a hidden child process whose standard output and error are
 * captured.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Android.Sdk.Emulators.Memu
{
    public static class Extensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetDefault(this ProcessStartInfo psi)
		{
			// Redirection requires shell execution off; Process.Start throws otherwise.
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			psi.CreateNoWindow = true;
			psi.RedirectStandardInput = false;
			psi.WindowStyle = ProcessWindowStyle.Hidden;
		}
	}
}
