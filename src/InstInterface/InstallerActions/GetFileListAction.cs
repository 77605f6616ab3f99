using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace InstInterface.InstallerActions
{
    /// <summary>
    ///     Действие получения списка установленных файлов
    /// </summary>
    public class GetFileListAction : InstallerAction
    {
        /// <summary>
        /// An empty RegistryPath means the key path is built from the product description.
        /// </summary>
        public GetFileListAction()
        {
            RegistryPath = string.Empty;
        }

        private readonly List<FileSystemInfo> pathList = new List<FileSystemInfo>();
        public override string Name => "Получение списка файлов";

        /// <summary>
        ///     Список установленных файлов и папок
        /// </summary>
        public List<FileSystemInfo> PathList => pathList;

        /// <summary>
        ///     Полный физический путь к директории установки.
        ///     Читается из реестра по пути RegistryPath (или по пути продукта по умолчанию, если RegistryPath пуст)
        /// </summary>
        public string InstallDir { get; private set; }

        private string registryPath;

        /// <summary>
        ///     Относительный путь для поиска свойств установки. Если не задан, используется путь продукта по умолчанию
        /// </summary>
        public string RegistryPath
        {
            get { return registryPath; }
            set { registryPath = value; }
        }

        /// <summary>
        ///     Выполнение действия.
        /// </summary>
        /// <returns>Возвращает true при успешном выполнении.</returns>
        public override bool Do()
        {
            try
            {
                Processor.ReportProgress(@"Пересчет списка файлов...", StartPercent, true);
                pathList.Clear();

                // Читаем список файлов их реестра
                var baseKeyPath = (string.IsNullOrEmpty(RegistryPath))
                    ? @"Software\" + Product.ProductDescription.Manufacturer + @"\" + Product.ProductDescription.Locale + @"\" + Product.ProductDescription.Name + @"\" + Product.ProductDescription.Version
                    : RegistryPath;
                // Throws NullReferenceException if the product key is missing. The catch block
                // turns that into a reported error and a false result.
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(baseKeyPath, false))
                    InstallDir = registryKey.GetValue("InstallDir") as string;
                using (var regKey = Registry.CurrentUser.OpenSubKey(baseKeyPath + @"\InstalledFiles", false))
                {
                    var defaultValue = regKey.GetValue(null) as string;
                    if (!string.IsNullOrEmpty(defaultValue))
                    {
                        // Если задано расположение файла списка, то читам список файлов и добавляем в список установленных объектов
                        if (File.Exists(defaultValue))
                        {
                            var files = File.ReadAllLines(defaultValue);
                            // The list file stores records in pairs: a path line, then "[DIR]" or
                            // "[FILE]". An odd line count makes files[i + 1] go out of range, and
                            // the whole read fails.
                            for (var i = 0; i < files.Length; i += 2)
                            {
                                PathList.Add((files[i + 1] == "[DIR]")
                                    ? (FileSystemInfo)new DirectoryInfo(files[i])
                                    : new FileInfo(files[i]));
                            }

                            // Добавляем в список установленных объектов директорию и файл со списком установленных файлов
                            PathList.Add(new DirectoryInfo(Path.GetDirectoryName(defaultValue)));
                            PathList.Add(new FileInfo(defaultValue));
                        }
                    }
                    else
                    {
                        // Если нет списка файлов, добавляем в список установленных объектов все, что найдено в реестре
                        foreach (var valueName in regKey.GetValueNames())
                        {
                            PathList.Add((regKey.GetValue(valueName) as string == "[DIR]")
                                ? (FileSystemInfo)new DirectoryInfo(valueName)
                                : new FileInfo(valueName));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write($@"ExtractFilesAction: error while performing custom action ({Name}): {ex}", ex);
                Processor.InstallProcessError(@"Ошибка при выполнении процедуры " + Name + @": " + ex.Message,
                    ex.Message);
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
