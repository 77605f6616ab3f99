using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace InstInterface.InstallerActions
{
    /// <summary>
	/// Действие, расширяющее установочный процесс, путем установки сторонней программы.
	/// </summary>
    public class InstallProgramAction : InstallerAction
    {
        /// <summary>
        /// Создает объект типа InstallProgramAction
        /// </summary>
        public InstallProgramAction()
        {
        }

        #region Props

        /// <summary>
        /// <para>Имя ресурса в бинарных данных сборки.</para>
        /// <para><b>Обязательное</b> свойство.</para>
        /// </summary>
        public string ResourceName { get; set; }

        /// <summary>
        /// <para>Строка параметров, передаваемая при запуске установщика.</para>
        /// <para><b>Обязательное</b> свойство.</para>
        /// </summary>
        public string Parameters { get; set; }

        /// <summary>
        /// <para>Список кодов завершения установки, при которых считать установку успешной.
        /// Если список не задан или пуст, код завершения не проверяется.</para>
        /// </summary>
        public List<int> SuccessCodes;

        /// <summary>
        /// Возвращает строковое имя действия.
        /// </summary>
        public override string Name => "Установка связанных с продуктом программ";

        #endregion

        #region Override Actions

        public override bool Do()
        {
            Processor.ReportProgress(@"Установка связанных с продуктом программ", StartPercent, true);
            // The fixed folder is shared by all instances, and the finally block removes it even
            // on failure.
            string tempDir = $@"{Path.GetTempPath()}\InstallProgram";
            if (!Directory.Exists(tempDir))
                Directory.CreateDirectory(tempDir);
            try
            {
                byte[] data = ResourcesProvider.GetResource(ResourceName);
                // ResourceName is used as the file name, so it must be a valid file name with the
                // extension the shell needs to start it.
                string tempPath = $@"{tempDir}\{ResourceName}";
                File.WriteAllBytes(tempPath, data);

                // Default UseShellExecute in .NET Framework is true, so the program starts through
                // the shell.
                var processStartInfo = new ProcessStartInfo { FileName = tempPath, Arguments = Parameters };
                var process = new Process { StartInfo = processStartInfo };

                process.Start();
                process.WaitForExit();

                int exitCode = process.ExitCode;
                // A null or empty SuccessCodes accepts any exit code.
                if (SuccessCodes != null && SuccessCodes.Count > 0 && !SuccessCodes.Contains(exitCode))
                    throw new Exception(@"Установка завершилась не верным кодом завершения.");
            }
            catch (Exception ex)
            {
                Logger.Write($@"InstallProgramAction: error while performing custom action ({Name}): {ex}", ex);

                Processor.InstallProcessError(@"Установка связанных с продуктом программ", ex.Message);
                return false;
            }
            finally
            {
                try
                {
                    // Пытаемся удалить временные файлы из директории установщика, созданные ранее
                    if (Directory.Exists(tempDir))
                        Directory.Delete(tempDir, true);
                }
                catch (Exception ex)
                {
                    Logger.Write($@"InstallProgramAction: can't delete temp dir {tempDir}: {ex}", ex);
                }

            }
            Processor.ReportProgress(@"Установка связанных с продуктом программ завершена", EndPercent, true);
            return true;
        }

        /// <summary>
        /// The installed program is not rolled back.
        /// </summary>
        public override void Undo()
        {
            
        }

        #endregion
    }
}
