/*
 * Installs DLLs as native images by running four steps in order through a composite action: write
 * ngen.exe from a resource into a temp folder, extract the DLL archive into a subfolder of it, run
 * "ngen install" on each extracted file, then delete the temp folder. TempNgenDir is the state all
 * steps share, and it is fixed at the start of Do. Undo only removes that temp folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace InstInterface.InstallerActions
{
    public class InstallDllAction : InstallerAction
    {
        public string TempNgenDir;
        public string ArchiveResourceNgen = "ngen.rar";
        public string ArchiveResourceDll = "zapros.rar";
        private readonly CompositeAction install = new CompositeAction();

        public InstallDllAction()
        {
        }

        public override string Name => "Установка Zapros.dll";

        public override bool Do()
        {
            // With no folder set, a fixed folder under the user's temp path is used, so each run
            // reuses the same location.
            if (string.IsNullOrEmpty(TempNgenDir))
            {
                TempNgenDir = Path.Combine(Path.GetTempPath(), @"Zapros_dll_NGEN");
            }

            install.Actions.Add(new CustomAction
            {
                CustomName = @"Подготовка файла для ngen.exe",
                DoFunc = CreateNgenTemp
            });
            // The archive is extracted to a subfolder named after the resource, e.g. with defaults
            // TempNgenDir\zapros.rar, which is the exact folder DoNgen later lists.
            install.Actions.Add(new ExtractFilesAction
            {
                ArchiveResource = ArchiveResourceDll,
                Overwrite = true,
                TargetDir = Path.Combine(TempNgenDir, ArchiveResourceDll)
            });
            install.Actions.Add(new CustomAction
            {
                CustomName = @"Выполнение ngen.exe",
                DoFunc = DoNgen
            });
            install.Actions.Add(new CustomAction
            {
                CustomName = @"Очищение временных файлов",
                DoFunc = ClearTempDirectory
            });

            // The composite is given this action's product, processor and percent range before it
            // runs.
            install.Product = Product;
            install.Processor = Processor;
            install.StartPercent = StartPercent;
            install.EndPercent = EndPercent;

            // The result is whatever the composite returns.
            return install.Do();
        }

        public override void Undo()
        {
            try
            {
                // Recursive delete; a failure is only logged, so Undo never throws from here.
                if (Directory.Exists(TempNgenDir))
                    Directory.Delete(TempNgenDir, true);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Empty, ex);
            }
        }

        private bool CreateNgenTemp()
        {
            try
            {
                // Any failure in this method is logged, and the method still returns true. If
                // ngen.exe was not written, DoNgen then finds it missing and returns false.
                var resource = ResourcesProvider.GetResource(ArchiveResourceNgen);
                var outPath = $@"{TempNgenDir}\ngen.exe";

                if (!Directory.Exists(TempNgenDir))
                    Directory.CreateDirectory(TempNgenDir);
                File.WriteAllBytes(outPath, resource);
            }
            catch (Exception ex)
            {
                Logger.Write($@"Не удалось создать ngen file\{ex}", ex);
            }
            return true;
        }

        private bool DoNgen()
        {
            var ngenPath = Path.Combine(TempNgenDir, @"ngen.exe");
            var zaprosPath = Path.Combine(TempNgenDir, ArchiveResourceDll);
            // If either the extracted folder or ngen.exe is missing, this step returns false.
            if (!Directory.Exists(zaprosPath) || !File.Exists(ngenPath))
                return false;

            // Only files at the top level of the folder are passed to ngen; subfolders are not
            // searched.
            var files = Directory.GetFiles(zaprosPath);
            foreach (var t in files)
            {
                try
                {
                    var startInfo = new ProcessStartInfo
                    {
                        FileName = ngenPath,
                        Arguments = $@"install ""{t}""",
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        RedirectStandardOutput = true
                    };
                    var ngenProc = new Process
                    {
                        StartInfo = startInfo
                    };
                    // Every file reports the same StartPercent, so progress does not advance
                    // between files.
                    if (Processor != null)
                        Processor.ReportProgress($@"Установка модуля {Path.GetFileName(t)}",
                            StartPercent, false);
                    ngenProc.Start();
                    // The output is read before waiting, so a full pipe cannot block ngen.
                    var output = ngenProc.StandardOutput.ReadToEnd();
                    ngenProc.WaitForExit();
                    // A nonzero exit code is only logged along with the captured output, and the
                    // loop goes on to the next file.
                    if (ngenProc.ExitCode != 0)
                    {
                        var problemReason = string.Empty;
                        try
                        {
                            problemReason = output;
                        }
                        catch (Exception ex)
                        {
                            Logger.Write(string.Empty, ex);
                        }
                        Logger.WriteE($@"Ngenning file {t} error\{problemReason}");
                    }
                }
                catch (Exception ex)
                {
                    // An error on one file is logged and skipped, so this method returns true once
                    // the loop ends.
                    Logger.Write($@"Ngenning file {t} error\{ex}", ex);
                }
            }
            return true;
        }

        private bool ClearTempDirectory()
        {
            // Deletion runs on a new thread, so the step returns true at once, without waiting for
            // the delete or checking its result.
            var thr = new Thread(ClearTempDir);
            thr.Start();
            return true;
        }

        private void ClearTempDir()
        {
            try
            {
                if (Directory.Exists(TempNgenDir))
                    Directory.Delete(TempNgenDir, true);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Empty, ex);
            }
        }
    }
}
