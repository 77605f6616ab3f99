using System;
using System.Diagnostics;
using System.IO;

namespace InstInterface.InstallerActions
{
    /// <summary>
    ///     Действие по удалению процессов, запущенных из каталога
    /// </summary>
    public class KillProcessesAction : InstallerAction
    {
        public KillProcessesAction()
        {
        }

        public override string Name => "Завершение процессов";

        /// <summary>
        ///     Рабочая директория из которой нужно прибить процессы
        /// </summary>
        public string WorkingDirectory { get; set; }

        /// <summary>
        ///     Выполнение действия
        /// </summary>
        /// <returns>Возвращает true при успешном выполнении</returns>
        public override bool Do()
        {
            try
            {
                Processor.ReportProgress(@"Завершение активных процессов", StartPercent, true);
                var allProcesses = Process.GetProcesses();
                foreach (var process in allProcesses)
                {
                    try
                    {
                        // Only processes whose path starts with the folder, of any case, are killed.
                        // Processes whose MainModule cannot be read throw and are skipped.
                        if (process.MainModule.FileName.StartsWith(Path.GetFullPath(WorkingDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                        {
                            Logger.Write(@"Убиваю процесс " + process.ProcessName);
                            process.Kill();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write(string.Empty, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write($@"ExtractFilesAction: error while performing custom action ({Name}): {ex}", ex);

                Processor.InstallProcessError(@"Завершение активных процессов кладиентской части", ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        ///     Отмена (откат) действия.
        /// </summary>
        public override void Undo()
        {
        }
    }
}
