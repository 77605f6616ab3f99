using System;
using Microsoft.Win32;

namespace Android.Windows
{
    public static class WindowsUtils
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// The install folder of the first installed program whose display name or publisher
        /// contains the name, from the uninstall entries of the current user and of the machine
        /// (64- and 32-bit); null when none is found.
        /// </summary>
        public static string GetProgramInstallPathByName(string name)
        {
            foreach (var root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                foreach (var path in new[] { UninstallKey, @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall" })
                {
                    using (var uninstall = root.OpenSubKey(path))
                    {
                        if (uninstall == null)
                        {
                            continue;
                        }
                        foreach (var programName in uninstall.GetSubKeyNames())
                        {
                            using (var program = uninstall.OpenSubKey(programName))
                            {
                                var displayName = program?.GetValue("DisplayName") as string ?? string.Empty;
                                var publisher = program?.GetValue("Publisher") as string ?? string.Empty;
                                var location = program?.GetValue("InstallLocation") as string;
                                if (!string.IsNullOrEmpty(location)
                                    && (displayName.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0
                                        || publisher.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0))
                                {
                                    return location;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}
