using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace InstInterface
{
    /// <summary>
    /// Switches Windows Error Reporting and the automatic debugger prompt off and on through the
    /// registry. The keys live under HKLM, so writing them normally needs administrative rights.
    /// </summary>
    public class ErrorReporting
    {
        /* http://msdn.microsoft.com/en-us/library/bb513635(VS.85).aspx */

        /// <summary>
        /// Adds a specified process to the list of processes that interfere 
        /// with Windows Error Reporting
        /// </summary>
        /// <param name="procName">
        /// The path to the program file, such as "C:\Program Files\Program
        /// Name\Application.exe"
        /// </param>
        /// <returns>If the function succeeds, the return value is TRUE.
        /// If the function fails, the return value is FALSE.</returns>
        [DllImport("faultrep.dll", 
            CharSet = CharSet.Unicode, 
            EntryPoint = "AddERExcludedApplication")]
        public static extern bool AddWERExcludedApplication(string procName);

        /// <summary>
        /// Disables Windows Error Reporting by turning off the user interface
        /// and the logging of errors.
        /// </summary>
        public static void DisableErrorReporting(List<string> procNames)
        {
            const string regWer =
                @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AeDebug";
            const string regPc =
                @"Software\Microsoft\Windows\Windows Error Reporting";
            try
            {
                // A key that cannot be opened is skipped silently, while a denied write throws and
                // ends the method at the catch. Any keys already changed stay changed.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(regWer,
                                                                   true);
                if (key != null)
                {
                    // "Auto" under AeDebug controls whether the registered debugger starts without
                    // asking. EnableErrorReporting sets it back to 0.
                    key.SetValue("Auto", 2, RegistryValueKind.DWord);
                    key.Close();
                }

                // The same "Disabled" value is written for the current user and for the machine,
                // so either scope that exists is covered.
                key = Registry.CurrentUser.OpenSubKey(regPc,
                                                          true);
                if (key != null)
                {
                    key.SetValue("Disabled", 1, RegistryValueKind.DWord);
                    key.Close();
                }

                key = Registry.LocalMachine.OpenSubKey(regPc,
                                                          true);
                if (key != null)
                {
                    key.SetValue("Disabled", 1, RegistryValueKind.DWord);
                    key.Close();
                }

                // The return value of each call is ignored, so a path that cannot be excluded
                // gives no error. A null list throws here after the registry changes and is only
                // logged.
                foreach (string procName in procNames)
                {
                    AddWERExcludedApplication(procName);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Empty, ex);
            }
        }

        /// <summary>
        /// Enables Windows Error Reporting by turning the user interface
        /// and the logging of errors back on.
        /// </summary>
        public static void EnableErrorReporting()
        {
            const string regWer =
                @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AeDebug";
            const string regPc =
                @"Software\Microsoft\Windows\Windows Error Reporting";
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(regWer,
                                                                   true);
                if (key != null)
                {
                    key.SetValue("Auto", 0, RegistryValueKind.DWord);
                    key.Close();
                }

                key = Registry.CurrentUser.OpenSubKey(regPc,
                                                          true);
                if (key != null)
                {
                    key.SetValue("Disabled", 0, RegistryValueKind.DWord);
                    key.Close();
                }

                key = Registry.LocalMachine.OpenSubKey(regPc,
                                                          true);
                if (key != null)
                {
                    key.SetValue("Disabled", 0, RegistryValueKind.DWord);
                    key.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Empty, ex);
            }
        }
    }
}
