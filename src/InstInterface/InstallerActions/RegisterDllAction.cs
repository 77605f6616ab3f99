/*
 * Copies a library file into one or two target directories and then runs an external program on
 * the copied file. The program must exit with code 0 within about ten seconds. Each target
 * directory is an environment variable's value plus a fixed suffix. Do runs DoProc for the first
 * directory, and for the second only when that directory exists; a failure in either makes Do
 * return false. LibName serves both as a search mask and as the file name appended to paths. Undo
 * does nothing, so copied files stay in place.
 */
using InstInterface;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace InstInterface.InstallerActions
{
    /// <summary>
    /// Регистрация файлов
    /// </summary>
    public class RegisterDllAction : InstallerAction
    {
        public RegisterDllAction()
        {
        }
        /// <summary>
        /// Имя события
        /// </summary>
        public override string Name
        {
            get
            {
                return StringRes.aAlP4rusrx;
            }
        }

        string libName;
        public string LibName
        {
            get
            {
                return libName;
            }
            set
            {
                libName = value;
            }
        }

        string libDirectory;
        public string LibDirectory
        {
            get
            {
                return libDirectory;
            }
            set
            {
                libDirectory = value;
            }
        }

        /// <summary>
        /// Действие действия
        /// </summary>
        public override bool Do()
        {
            // No separator is inserted between the variable's value and the suffix. If the
            // variable is unset, GetEnvironmentVariable returns null and the path is the suffix
            // alone.
            string regsvr32Path = Environment.GetEnvironmentVariable(StringRes.aC_XVWVKVZ) + StringRes.ax0L74v8qg; 
            string regsvr32Path_x64 = Environment.GetEnvironmentVariable(StringRes.aC_XVWVKVZ) + StringRes.axbs9EQeHR;

            if (!DoProc(regsvr32Path, LibDirectory, LibName))
            { 
                return false; 
            }

            // The second directory is optional: when it is absent, && skips DoProc and Do still
            // returns true.
            if (Directory.Exists(regsvr32Path_x64) && !DoProc(regsvr32Path_x64, LibDirectory, LibName))
            { 
                return false; 
            }

            return true;
        }

        /// <summary>
        /// exeDirPath and libMask are joined by plain concatenation, so exeDirPath must already end
        /// with a separator.
        /// </summary>
        private bool DoProc(string regsvr32Path, string exeDirPath, string libMask)
        {
            List<string> libpath = new List<string>();
            // GetFiles throws when the directory does not exist; nothing here catches that, so the
            // exception leaves Do.
            libpath.AddRange(Directory.GetFiles(regsvr32Path, libMask, SearchOption.TopDirectoryOnly));

            // Earlier copies are removed first; a failed delete is only logged, and the
            // overwriting copy below still tries to replace the file.
            foreach (string dll in libpath)
            {
                try
                {
                    File.Delete(dll);
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Empty, ex);
                }
            }

            try
            {
                // A failed copy reports an install error and returns false before any process is
                // started.
                File.Copy(exeDirPath + libMask, regsvr32Path + libMask, true);
            }
            catch (Exception ex)
            {
                Processor.InstallProcessError(StringRes.afVdxMilKp, string.Empty);
                Logger.Write(StringRes.aNML11sT1D + ex, ex);
                return false;
            }

            // The program runs hidden without the shell, and its argument is a fixed prefix
            // followed directly by the copied file's path.
            ProcessStartInfo procInfo = new ProcessStartInfo { WindowStyle = ProcessWindowStyle.Hidden, FileName = StringRes.axkXFpFzzS, UseShellExecute = false, Arguments = StringRes.awNXBWvw7C + regsvr32Path + libMask };
            Process proc = null;

            try
            {
                proc = Process.Start(procInfo);

                // Process.Start can return null; throwing here routes that case through the same
                // error report as a start failure.
                if (proc == null)
                {
                    throw new Exception(StringRes.ayFs7vyqva);
                }
            }
            catch (Exception ex)
            {
                Processor.InstallProcessError(StringRes.Run, string.Empty);
                Logger.Write(StringRes.awn3maGDbV + ex, ex);
                return false;
            }

            // Polls once a second at most ten times and breaks as soon as the process ends; a
            // process that ends after 3.2 s is seen on the fourth check.
            for (int counter = 0; counter < 10; counter ++)
            {
                System.Threading.Thread.Sleep(1000);

                if (proc.HasExited)
                {
                    break;
                }
            }

            // A process still running after the wait is killed (a kill failure is only logged),
            // and the step fails either way.
            if (!proc.HasExited)
            {
                try
                {
                    proc.Kill();
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Empty, ex);
                }

                Processor.InstallProcessError(StringRes.axrIvg5Iik, string.Empty);
                Logger.WriteE(StringRes.Run);
                return false;
            }

            // Any nonzero exit code fails the step, and the code is appended to the error log.
            if (proc.ExitCode != 0)
            {
                Processor.InstallProcessError(StringRes.axiHsobwKw, string.Empty);
                Logger.WriteE(StringRes.ax5Vil1A0u + proc.ExitCode.ToString());
                
                return false;
            }

            return true;
        }

        /// <summary>
        /// Действие отката действия
        /// </summary>
        public override void Undo()
        {
        }
    }
}
