/*
 * Makes sure a given .NET Framework version is present before install. GetAllDotNetVersions reads
 * the NDP registry key and returns text labels for what it finds. If VersionDotNet is not among
 * them, Define writes the installer stored under ResourceName to a temp folder, runs it with
 * Parameters and waits for it to finish. It then maps the exit code through SuccessCodes and
 * RebootCodes onto the requirement flags. NoAddSoftware skips all of this and reports the
 * requirement as met.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace InstInterface.Requirements
{
    /// <summary>
    /// Class for requirement '.Net Framework 4.5.2'
    /// </summary>
    public class DotNetFrameworkRequirement : ProductRequirement
    {
        #region Private fields

        private string _ResourceName;
        private string _VersionDotNet;
        private string _Parameters;
        /// <summary>
        /// Exit codes counted as success; a null or empty list accepts every code.
        /// </summary>
        public List<int> SuccessCodes;
        /// <summary>
        /// Exit codes that mean a restart is needed; null means none does. A code in both lists is
        /// taken as a reboot.
        /// </summary>
        public List<int> RebootCodes;
        #endregion

        #region Constructor

        public DotNetFrameworkRequirement()
        {

        }
        #endregion

        #region Public poperties

        /// <summary>
        /// Requirement resource name
        /// </summary>
        public string ResourceName
        {
            get { return _ResourceName; }
            set { _ResourceName = value; }
        }

        /// <summary>
        /// Version .Net Framework
        /// </summary>
        public string VersionDotNet
        {
            // Must exactly equal one of the labels GetAllDotNetVersions returns, wording included,
            // such as "v4.5.2 or later" or "v4.6 and later". Any other text never matches, so
            // Define runs the installer whenever NoAddSoftware is off.
            get { return _VersionDotNet; }
            set { _VersionDotNet = value; }
        }

        /// <summary>
        /// Full parameters string for .Net Framework executable installer comand line.
        /// </summary>
        public string Parameters
        {
            get { return _Parameters; }
            set { _Parameters = value; }
        }

        /// <summary>
        /// Requirement name.
        /// </summary>
        public override string Name
        {
            get { return "Microsoft .Net Framework"; }
        }
        #endregion

        /// <summary>
        /// Get all installed .Net Framework versions.
        /// </summary>
        /// <returns>List of version names</returns>
        public List<string> GetAllDotNetVersions()
        {
            // Labels are added in check order. Any exception ends the checks, is logged, and the
            // labels gathered so far are returned.
            List<string> list = new List<string>();

            try
            {
                RegistryKey NDPKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP");
                if (NDPKey != null)
                {
                    RegistryKey dotNetKey = NDPKey.OpenSubKey(@"v4");

                    if (dotNetKey != null)
                    {
                        // The v4 key may hold only its Client and Full subkeys, so a missing Install
                        // counts as 0. The cast throws if Install is not a DWORD.
                        if ((int)dotNetKey.GetValue("Install", 0) == 1)
                        {
                            // .Net Framework 4.0 is installed
                            list.Add("v4");
                        }
                    }

                    dotNetKey = NDPKey.OpenSubKey(@"v4\Client");
                    if (dotNetKey != null)
                    {
                        // Unlike the v4 check, a missing Install value here returns null, and the
                        // int cast throws, ending all further checks.
                        if ((int)dotNetKey.GetValue("Install") == 1)
                        {
                            // .Net Framework 4.0 Client is installed
                            list.Add(@"v4\Client");
                        }
                    }

                    dotNetKey = NDPKey.OpenSubKey(@"v4\Full");
                    if (dotNetKey != null)
                    {
                        if ((int)dotNetKey.GetValue("Install") == 1)
                        {
                            // .Net Framework 4.0 Full is installed
                            list.Add(@"v4\Full");
                        }
                    }

                    dotNetKey = NDPKey.OpenSubKey("v4.0");
                    if (dotNetKey != null)
                    {
                        if ((int)dotNetKey.GetValue("Install") == 1)
                        {
                            // .Net Framework 4.0 is installed
                            list.Add("v4.0");
                        }
                    }

                    // Opens v4\Full a second time. Its Install value adds the label v4.0\Full, and
                    // its Release value feeds the labels below.
                    dotNetKey = NDPKey.OpenSubKey(@"v4\Full");
                    if (dotNetKey != null)
                    {
                        if ((int)dotNetKey.GetValue("Install") == 1)
                        {
                            // .Net Framework 4.0 Full is installed
                            list.Add("v4.0\\Full");
                        }

                        object releaseKey = dotNetKey.GetValue("Release");
                        if (releaseKey != null)
                        {
                            // Release must be a DWORD or the cast throws. The checks are
                            // cumulative: a release value of 394802 meets every threshold up to
                            // and including its own and adds six labels, from "v4.5 and later"
                            // through "v4.6.2 and later".
                            int release = (int)releaseKey;
                            if (release >= 378389)
                            {
                                list.Add("v4.5 and later");
                            }
                            if (release >= 378675)
                            {
                                list.Add("v4.5.1 and later");
                            }
                            if (release >= 379893)
                            {
                                list.Add("v4.5.2 or later");
                            }
                            if (release >= 393295)
                            {
                                list.Add("v4.6 and later");
                            }
                            if (release >= 394254)
                            {
                                list.Add("v4.6.1 and later");
                            }
                            if (release >= 394802)
                            {
                                list.Add("v4.6.2 and later");
                            }
                            if (release >= 460798)
                            {
                                list.Add(@"v4.7 and later");
                            }
                            if (release >= 461308)
                            {
                                list.Add(@"v4.7.1 and later");
                            }
                            if (release >= 461808)
                            {
                                list.Add(@"v4.7.2 and later");
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Write("Error by  GetAllDotNetVersions: " + e, e);
            }

            return list;
        }

        /// <summary>
        /// Define product requirement.
        /// </summary>
        public override void Define()
        {

            // Passes the requirement without checking or installing anything, and before the temp
            // folder is created.
            if (NoAddSoftware)
            {
                isAvailable = true;
                isWarning = false;
                BreakProccess = false;
                Logger.Write("Requirement " + Name + " NOT INSTALL! Requirement variable NoAddSoftware = true");
                return;
            }
            // A folder of its own under the temp path. The finally block deletes it recursively.
            string tempPath = String.Format(@"{0}\_tempdotnetrequirement", Path.GetTempPath());
            if (Directory.Exists(tempPath) == false)
            {
                Directory.CreateDirectory(tempPath);
            }

            try
            {
                // The installer runs only when the wanted label is missing. A label that is
                // present marks the requirement available and leaves isWarning and BreakProccess
                // as they were.
                if (!GetAllDotNetVersions().Contains(VersionDotNet))
                {
                    // Extract resource file to temp directory
                    byte[] data = ResourcesProvider.GetResource(ResourceName);
                    string path = String.Format(@"{0}\{1}", tempPath, ResourceName);

                    // Overwrites any file of the same name left in the folder.
                    File.WriteAllBytes(path, data);

                    // Run installing .Net Framework
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = path;
                    startInfo.Arguments = Parameters;

                    Process install = new Process();
                    install.StartInfo = startInfo;
                    install.Start();
                    // Blocks until the installer exits, with no timeout.
                    install.WaitForExit();

                    int code = install.ExitCode;
                    // Take SuccessCodes {0, 5} and RebootCodes {5}: exit 0 passes without a
                    // reboot, exit 5 passes this check and then asks for a reboot, and exit 7
                    // fails here. In the failing case NeedReboot keeps its old value, because the
                    // return comes first.
                    if ((SuccessCodes != null) && (SuccessCodes.Count > 0) && (!SuccessCodes.Contains(code)))
                    {
                        isAvailable = false;
                        isWarning = true;
                        WarningText = "Для успешной установки программного обеспечения необходимо установить Microsoft .NET Framework 4.5 (из дистрибутива установщика)";
                        BreakProccess = true;
                        return;
                    }
                    NeedReboot = false;
                    if (RebootCodes != null)
                    {
                        NeedReboot = RebootCodes.Contains(code);
                    }
                    // A needed reboot blocks the install like a failure, with its own warning
                    // text.
                    if (NeedReboot)
                    {
                        isAvailable = false;
                        isWarning = true;
                        WarningText = "Для установки и работы программного обеспечения необходима перезагрузка операционной системы";
                        BreakProccess = true;
                    }
                    else
                    {
                        isAvailable = true;
                        isWarning = false;
                        BreakProccess = false;
                    }
                }
                else
                {
                    isAvailable = true;
                    Logger.Write("Requirement " + Name + " = " + isAvailable.ToString());
                }
            }
            catch (Exception e)
            {
                // An exception sets only the warning text; the availability flags keep their
                // previous values.
                Logger.Write("Error by define requirement " + Name + ": " + e, e);
                WarningText = "Для успешной установки программного обеспечения необходимо установить Microsoft .NET Framework 4.5 (из дистрибутива установщика)";
            }
            finally
            {
                try
                {
                    // Runs on every exit from the try block, including the return after a rejected
                    // exit code. A failed delete is logged, and Define still returns normally.
                    if (Directory.Exists(tempPath))
                    {
                        Directory.Delete(tempPath, true);
                    }
                }
                catch (Exception e)
                {
                    Logger.Write("Remove directory " + tempPath + ": " + e, e);
                }
            }
        }
    }
}
