/*
 * Extension method that sets up a ProcessStartInfo to run hidden and without the shell, with
 * standard output and error redirected so callers can read them.
 */
using System.Diagnostics;

namespace Android.Sdk.Emulators.Memu
{
    public static class Extensions
    {
        public static void SetDefault(this ProcessStartInfo psi)
        {
            psi.UseShellExecute = false;
            psi.RedirectStandardError = true;
            psi.CreateNoWindow = true;
            psi.RedirectStandardInput = false;
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            psi.RedirectStandardOutput = true;
        }
    }
}
