using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace InstInterface.InstallerActions
{
    /// <summary>
    ///     Базовый класс для действий, выполняемых инсталляцией
    /// </summary>
    public abstract class InstallerAction
    {
        /// <summary>
        ///     Возвращает имя действия
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        ///     Выполнение действия.
        /// </summary>
        /// <returns>Возвращает true при успешном выполнении.</returns>
        public abstract bool Do();

        /// <summary>
        ///     Отмена (откат) действия.
        /// </summary>
        public abstract void Undo();

        /// <summary>
        ///     Интерфейс для обработки инсталляции
        /// </summary>
        public virtual IProductInstallInstructionProcessor Processor { get; set; }

        /// <summary>
        ///     Программный продукт, над которым выполняется действие
        /// </summary>
        public virtual IProductInstallInstruction Product { get; set; }

        private int startPercent;
        private int endPercent;

        /// <summary>
        ///     Процент выполнения инсталляции (с которого начинается выполнение действия)
        /// </summary>
        public int StartPercent
        {
            get { return startPercent; }
            set { startPercent = value; }
        }

        /// <summary>
        ///     Процент выполнения инсталляции (до которого длится выполнение действия)
        /// </summary>
        public int EndPercent
        {
            get { return endPercent; }
            set { endPercent = value; }
        }

        /// <summary>
        ///     Метод регистрации списка файлов
        /// </summary>
        /// <param name="pathList">Список файлов</param>
        /// <param name="startPercent">Начальный процент для репорта</param>
        /// <param name="endPercent">Конечный процент для репорта</param>
        /// <returns></returns>
        protected bool RegisterFiles(List<FileSystemInfo> pathList, int startPercent, int endPercent)
        {
            try
            {
                // Формируем путь к ключу реестра базовой информации о продукте
                var baseKeyPath = $@"Software\{Product.ProductDescription.Manufacturer}\{Product.ProductDescription.Locale}\{Product.ProductDescription.Name}\{Product.ProductDescription.Version}";
                Processor?.ReportProgress(@"Регистрация файлов", startPercent, true);
                // The base key must already exist. If it does not, OpenSubKey returns null,
                // CreateSubKey throws, and the exception is reported as a registration failure.
                using (var baseKey = Registry.CurrentUser.OpenSubKey(baseKeyPath, true))
                {
                    if (pathList != null)
                    {
                        // Открываем ключ реестра, содержащий информацию об установленных файлах
                        using (var installedFilesKey = baseKey.CreateSubKey("InstalledFiles"))
                        {
                            // По умолчанию (без имени) содержит путь к файлу, в котором хранятся пути к установленным файла
                            var installedFilesListFilePath = installedFilesKey.GetValue(null) as string;
                            if (string.IsNullOrEmpty(installedFilesListFilePath))
                            {
                                // Если список файлов не существует, создаем его (в директории по умолчанию)
                                var fileListDir = Path.GetFullPath($@"{Processor.InstallPath}\{Product.ProductDescription.Locale}\{Product.ProductDescription.Name}\{Product.ProductDescription.Version}\{Product.ProductDescription.Name}ListFile");
                                installedFilesListFilePath = Path.Combine(fileListDir, @"ListFile.txt");
                                if (!Directory.Exists(fileListDir))
                                    Directory.CreateDirectory(fileListDir);
                                installedFilesKey.SetValue(null, installedFilesListFilePath);
                            }

                            // Дописываем пути к установленным файлам и папкам в файл списка
                            using (var listTxtFile = File.AppendText(installedFilesListFilePath))
                            {
                                foreach (var systemInfo in pathList)
                                {
                                    listTxtFile.WriteLine(systemInfo.FullName);
                                    listTxtFile.WriteLine(systemInfo is DirectoryInfo ? "[DIR]" : "[FILE]");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write($@"StandardInstaller: error while performing custom action ({Name}): {ex}", ex);

                Processor?.InstallProcessError(@"Регистрация файлов", ex.Message);
                return false;
            }
            Processor?.ReportProgress(@"Регистрация файлов завершена", endPercent, true);
            return true;
        }

        /// <summary>
        ///     Метод отмены регистрации списка файлов
        /// </summary>
        /// <param name="pathList">Список файлов для отмены регистрации</param>
        protected void UnRegisterFiles(List<FileSystemInfo> pathList)
        {
            try
            {
                var path = $@"{Product.ProductDescription.Locale}\{Product.ProductDescription.Name}\{Product.ProductDescription.Version}";
                // Открываем ключ реестра, содержащий информацию об установленных файлах
                using (var installedFilesKey = Registry.CurrentUser.OpenSubKey($@"Software\{Product.ProductDescription.Manufacturer}\{path}\InstalledFiles", true))
                {
                    // По умолчанию (без имени) содержит путь к файлу, в котором хранятся пути к установленным файла
                    var installedFilesListFilePath = installedFilesKey.GetValue(null) as string;
                    if (!string.IsNullOrEmpty(installedFilesListFilePath))
                    {
                        // Если файл списка установленных файлов существует
                        // Читаем список установленных файлов
                        if (File.Exists(installedFilesListFilePath))
                        {
                            var files = new List<string>(File.ReadAllLines(installedFilesListFilePath));
                            foreach (var path1 in pathList)
                            {
                                // Removes only the first matching pair for each path. The second
                                // RemoveAt deletes the marker line that followed the path. If a
                                // path matches a marker line instead, this removes the wrong pair.
                                var currentIndex = files.FindIndex(file => file.Equals(path1.FullName,
                                    StringComparison.OrdinalIgnoreCase));
                                if (currentIndex >= 0)
                                {
                                    files.RemoveAt(currentIndex);
                                    files.RemoveAt(currentIndex);
                                }
                            }
                            // Записываем список установленных файлов в файл
                            if (files.Count > 0)
                            {
                                File.WriteAllLines(installedFilesListFilePath, files.ToArray());
                            }
                            else
                            {
                                // Или удаляем его, если записывать нечего
                                File.Delete(installedFilesListFilePath);
                                // An empty unnamed value tells readers there is no list file.
                                installedFilesKey.SetValue(null, string.Empty);
                            }
                        }
                        else // Если путь есть, а файла - нет, удаляем путь из реестра
                        {
                            installedFilesKey.SetValue(null, string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write($@"StandardInstaller: error while performing custom action ({Name}): {ex}", ex);
            }
            // Progress is reported even if unregistering failed and only logged an error.
            Processor?.ReportProgress(@"Регистрация файлов на основе созданного списка файлов", StartPercent, true);
        }
    }
}
