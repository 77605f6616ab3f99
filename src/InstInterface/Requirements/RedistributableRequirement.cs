/*
 * Makes sure a redistributable is present by running its embedded installer. Define first handles
 * the skip cases (NoAddSoftware, or OnlyForx64 on a 32-bit OS), which count as available.
 * Otherwise it writes the installer from the resources, either directly or from inside a zip
 * resource, into a fixed temp folder and runs it with Parameters. It then judges the exit code
 * against SuccessCodes. The temp folder is deleted in the finally block, and any failure is turned
 * into a warning that stops the process, with Link as the external link.
 */
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using System;
using System.Runtime.InteropServices;

namespace InstInterface.Requirements
{
    public partial class RedistributableRequirement : ProductRequirement
    {
        #region static WOW64

        private static partial class NativeMethods
        {
            /// <summary>
            /// These are kernel32 imports. IsWow64Process tells whether a process is a 32-bit
            /// process running on 64-bit Windows. GetModuleHandle and GetProcAddress let code check
            /// that an export exists before calling it.
            /// </summary>
            [DllImport("kernel32.dll")]
            internal static extern bool IsWow64Process([In] IntPtr hProcess, [Out] out bool lpSystemInfo);

            [DllImport("kernel32.dll")]
            internal static extern IntPtr GetCurrentProcess();

            [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
            internal static extern IntPtr GetModuleHandle(String moduleName);

            [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
            internal static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
        }
        
        #endregion

        /// <summary>
        /// Lists the installer exit codes that count as success. When this is null or empty, every
        /// exit code counts as success.
        /// </summary>
        public List<int> SuccessCodes;

        private string resourcesName;
        private string parameters;
        private string version;
        private bool onlyForx64;

        private string link;        
        /// <summary>
        /// This field is static, so it is shared by every instance. When it is true, ResourceName
        /// is read as "resource\...\entry" instead of as a plain resource name.
        /// </summary>
        private static bool resourcesFromArchive = false;

        public RedistributableRequirement() { }
                
        public string ResourceName
        {
            get { return resourcesName; }
            set { resourcesName = value; }
        }

        public string Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        public bool OnlyForx64
        {
            get { return onlyForx64; }
            set { onlyForx64 = value; }
        }

        public string Link
        {
            get { return link; }
            set { link = value; }
        }

        public static bool ResourcesFromArchive
        {
            get { return resourcesFromArchive; }
            set { resourcesFromArchive = value; }
        }
        

        public override string Name
        {
            // The name always uses the .NET Framework wording and Version, whatever ResourceName
            // points to; WarningText below uses the same wording.
            get { return string.Format("Microsoft .Net Framework {0}", Version); }
        }

        public override void Define()
        {
            // A requirement flagged NoAddSoftware counts as met without extracting or running
            // anything.
            if (NoAddSoftware)
            {
                isAvailable = true;
                isWarning = false;
                BreakProccess = false;
                Logger.Write("Requirement '" + Name + "' skipped");
                return;
            }

            // A requirement meant only for 64-bit systems is met outright on a 32-bit OS.
            if (OnlyForx64 && !NativeMethods.Is64BitOperatingSystem())
            {
                isAvailable = true;
                isWarning = false;
                BreakProccess = false;
                Logger.Write("Requirement '" + Name + "' skipped because OnlyForx64 and is my 32-bit system");
                return;
            }

            // Uses a fixed folder under the temp path. The finally block deletes it recursively on
            // success and on failure, so nothing extracted outlasts Define.
            string path = string.Format("{0}\\None02_Temp", System.IO.Path.GetTempPath());
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string fullPath = null;
            // This stays 0 if the installer never ran, and that is the ResultCode the final log
            // then shows.
            int result = 0;
            try
            {
                if (!ResourcesFromArchive)
                {
                    // If GetResource fails it returns null. WriteAllBytes then throws, and the
                    // catch below handles it like any other failure.
                    var data = ResourcesProvider.GetResource(ResourceName);
                    fullPath = string.Format("{0}\\{1}", path, ResourceName);

                    System.IO.File.WriteAllBytes(fullPath, data);
                }
                else
                {
                    // The first path segment names the zip resource and the last names the entry;
                    // any segments in between are not used. For example, "bundle\sub\setup.exe"
                    // loads resource "bundle" and looks for an entry whose file name is
                    // "setup.exe".
                    var arcNameAndResourceName = ResourceName.Split('\\');
                    var data = ResourcesProvider.GetResource(arcNameAndResourceName[0]);
                    ZipArchiveEntry e = null;

                    using (MemoryStream ms = new MemoryStream(data))
                    {
                        using (ZipArchive archive = new ZipArchive(ms, ZipArchiveMode.Read))
                        {
                            foreach (ZipArchiveEntry entry in archive.Entries)
                            {
                                // Only the entry's file name is compared, not its path inside the
                                // archive, and the first match wins.
                                if (entry.Name == (arcNameAndResourceName[arcNameAndResourceName.Length - 1]))
                                {
                                    e = entry;

                                    break;
                                }
                            }

                            // FullName keeps the entry's folders inside the archive, so the
                            // directory is created before the file. If no entry matched, e is null
                            // here, and the resulting exception goes to the catch.
                            fullPath = string.Format("{0}\\{1}", path, e.FullName);
                            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));

                            using (var stream = System.IO.File.Create(fullPath))
                            {
                                e.Open().CopyTo(stream);
                            }
                        }
                    }
                }

                var startInfo = new ProcessStartInfo { FileName = fullPath, Arguments = Parameters };
                var process = new Process { StartInfo = startInfo };

                process.Start();
                // Blocks until the installer exits, so Define does not return while the installer
                // is still running.
                process.WaitForExit();
                result = process.ExitCode;

                // For example, with SuccessCodes {0} an exit code of 5 marks the requirement
                // unavailable and sets the warning and link. An exit code of 0, or any code when
                // the list is empty, marks it available.
                if (SuccessCodes != null && SuccessCodes.Count > 0 && !SuccessCodes.Contains(result))
                {
                    isAvailable = false;
                    isWarning = true;
                    BreakProccess = true;
                    WarningText = string.Format("Microsoft .NET Framework {0} or newer required", Version);
                    ExternalLink = Link;
                }
                else
                {
                    isAvailable = true;
                }
            }
            catch (System.Exception ex)
            {
                // An exception stops the process but leaves isAvailable and isWarning as they were
                // before this call.
                BreakProccess = true;
                Logger.Write("Requirement '" + Name + "' isAvailable: " + ex.ToString(), ex);
                WarningText = string.Format("Microsoft .NET Framework {0} or newer required", Version);
                ExternalLink = Link;
            }
            finally
            {
                Logger.Write("Requirement '" + Name + 
                             "' isAvailable: " + string.Format("'{0}' isWarning: '{1}' BreakProccess '{2}' ResultCode: '{3}'", 
                                                               isAvailable, isWarning, BreakProccess, result));

                // Cleanup errors are logged and swallowed, so a locked file cannot replace the
                // requirement's outcome with an exception.
                try
                {
                    if (Directory.Exists(path))
                    {
                        Directory.Delete(path, true);
                    }
                }
                catch (System.Exception exc)
                {
                    Logger.Write("Requirement 'Clean temporary folder " + path + "' isAvailable: " + exc.ToString(), exc);
                }
            }
        }
    }
}
