/*
 * Checks that a given .NET Framework version is present and, if not, runs an embedded installer
 * for it. GetAllDotNetVersions reads the framework setup keys under HKLM and returns labels, and
 * Do looks for VersionDotNet among them. When it is absent, Do writes the resource named
 * ResourceName to a temporary folder, runs it with Parameters, waits, and checks the exit code.
 * The temporary folder is deleted in a finally block after each attempt.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace InstInterface.InstallerActions
{
    public class CheckOrInstallDotNetFrameworkAction : InstallerAction
    {
        /// <summary>
        /// Execution success codes.
        /// </summary>
        public List<int> SuccessCodes;

        public CheckOrInstallDotNetFrameworkAction()
        {
        }

        public string ResourceName { get; set; }

        public string VersionDotNet { get; set; }

        public string Parameters { get; set; }

        public override string Name
        {
            get { return "CheckOrInstallDotNetFramework"; }
        }

        /// <summary>
        /// Labels are the exact strings "2.0", "v3.0", "v3.5", "4.0", "4.0-Full" and "4.5-Full", so
        /// VersionDotNet must be spelled the same way to match. A key that exists without an
        /// Install value makes the int cast throw. The catch logs this and returns the labels
        /// collected so far.
        /// </summary>
        public List<string> GetAllDotNetVersions()
        {
            var versions = new List<string>();

            try
            {

                RegistryKey installedVersions = Registry.LocalMachine.OpenSubKey(
                        @"SOFTWARE\Microsoft\NET Framework Setup\NDP");
                if (installedVersions != null)
                {
                    RegistryKey rkey = installedVersions.OpenSubKey("v2.0");
                    if (rkey != null)
                    {
                        if ((int)rkey.GetValue("Install") == 1)
                        {
                            versions.Add("2.0");
                        }
                    }
                    rkey = installedVersions.OpenSubKey("v3.0");
                    if (rkey != null)
                    {
                        if ((int)rkey.GetValue("Install") == 1)
                        {
                            versions.Add("v3.0");
                        }
                    }
                    rkey = installedVersions.OpenSubKey("v3.5");
                    if (rkey != null)
                    {
                        if ((int)rkey.GetValue("Install") == 1)
                        {
                            versions.Add("v3.5");
                        }
                    }
                    rkey = installedVersions.OpenSubKey("v4");
                    if (rkey != null)
                    {
                        // Here a missing Install value defaults to 0, so that v4 key is skipped
                        // instead of throwing.
                        if ((int)rkey.GetValue("Install", 0) == 1)
                        {
                            versions.Add("4.0");
                        }
                    }
                    rkey = installedVersions.OpenSubKey(@"v4\Full");
                    if (rkey != null)
                    {
                        if ((int)rkey.GetValue("Install") == 1)
                        {
                            versions.Add("4.0-Full");
                        }
                    }
                    // 4.5 is recognised from the Version string of v4\Full. A Version beginning
                    // with 4.5 and Install 1 adds "4.5-Full" alongside "4.0-Full".
                    rkey = installedVersions.OpenSubKey(@"v4\Full");
                    if (rkey != null)
                    {
                        var version = (string) rkey.GetValue("Version");
                        var install = (int) rkey.GetValue("Install");
                        if (version.StartsWith("4.5") && install == 1)
                        {
                            versions.Add("4.5-Full");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write("[Object: CheckOrInstallDotNetFramework] Error - " + ex, ex);
            }
            return versions;
        }

        public override bool Do()
        {
            Processor.ReportProgress(Name, StartPercent, true);

            string tmpDir = string.Format(
                @"{0}\_tempinstinstinterface", Path.GetTempPath());

            if (!Directory.Exists(tmpDir))
            {
                Directory.CreateDirectory(tmpDir);
            }

            try
            {
                // The installer runs only when the label is missing. Because a failed check
                // returns an empty or partial list, such a failure also leads to running the
                // installer.
                if (!GetAllDotNetVersions().Contains(VersionDotNet))
                {

                    string tmpFile;

                    byte[] dotNetSetupBytes = ResourcesProvider.GetResource(
                        ResourceName);

                    // The extracted file takes the resource name as its file name inside the
                    // temporary folder.
                    tmpFile = string.Format("{0}\\{1}", tmpDir, ResourceName);

                    File.WriteAllBytes(tmpFile, dotNetSetupBytes);

                    var processStartInfo = new ProcessStartInfo
                        {
                            FileName = tmpFile, 
                            Arguments = Parameters
                        };

                    var process = new Process
                        {
                            StartInfo = processStartInfo
                        };

                    process.Start();
                    // Blocks until the installer process exits, so Do returns only after
                    // installation finishes.
                    process.WaitForExit();

                    int exitCode = process.ExitCode;

                    // When SuccessCodes is null or empty, any exit code counts as success;
                    // otherwise the code must be in the list, or the throw sends control to the
                    // catch and Do returns false.
                    if (SuccessCodes != null &&
                        SuccessCodes.Count > 0 &&
                        !SuccessCodes.Contains(exitCode))
                    {
                        throw new Exception("Install .Net framework - failed execute");
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.Write("[Object: " + Name + "] Error - " + ex, ex);
                Processor.InstallProcessError("Install .Net Framework 2.0 - failed", ex.Message);
                return false;

            }
            finally
            {
                // Runs after success or failure, removing the extracted installer together with
                // its folder.
                if(Directory.Exists(tmpDir))
                    Directory.Delete(tmpDir, true);
            }
            Processor.ReportProgress("Install .Net Framework 2.0", EndPercent, true);
            return true;
        }

        /// <summary>
        /// Nothing is reversed; an installed framework stays in place.
        /// </summary>
        public override void Undo()
        {
           
        }
    }
}
