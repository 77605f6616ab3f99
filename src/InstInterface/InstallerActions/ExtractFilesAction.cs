using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.IO.Compression;

namespace InstInterface.InstallerActions
{
    /// <summary>
    /// Unpacks a zip archive into TargetDir and records every directory it creates and every file
    /// it writes in PathList, so Undo can delete them and RegisterFiles can record them in the
    /// registry list file.
    /// </summary>
    public class ExtractFilesAction : InstallerAction
    {
        private int currentActionStart;
        private bool currentActionIsSuccessful;
        private string archivePath;
        private string archiveResource;
        private string targetDir;

        /// <summary>
        ///     Конструктор, по умолчанию разрешаем перезапись файлов
        /// </summary>
        public ExtractFilesAction()
        {
            Overwrite = true;
            FromStream = false;
        }

        public override string Name => "Распаковка файлов";

        /// <summary>
        ///     Путь к архиву с файлами (исп. при не встраиваемых данных)
        /// </summary>
        public string ArchivePath
        {
            get { return archivePath; }
            set { archivePath = value; }
        }

        /// <summary>
        ///     Путь к архиву с файлами (исп. при встроенных данных)
        /// </summary>
        public string ArchiveResource
        {
            get { return archiveResource; }
            set { archiveResource = value; }
        }

        /// <summary>
        ///     Путь к целевой папке
        /// </summary>
        public string TargetDir
        {
            get { return targetDir; }
            set { targetDir = value; }
        }

        /// <summary>
        ///     Список добавленных файлов и папок (что бы можно было впоследствии удалить)
        /// </summary>
        public List<FileSystemInfo> PathList => pathList; private readonly List<FileSystemInfo> pathList = new List<FileSystemInfo>(); 

        /// <summary>
        /// When true and Product is set, Do finishes by appending PathList to the installed-files
        /// list under the product's registry key.
        /// </summary>
        private bool needRegister;
        /// <summary>
        /// When true, the archive's folder structure is dropped and every file goes straight into
        /// TargetDir by its bare name, so entries with the same name overwrite one another.
        /// </summary>
        private bool filesOnly;

        /// <summary>
        ///     Если истина, то будет выполняться регистрация распакованных файлов и записей о них в БД. Например, при распаковке клиента нужна регистрация, а при распаковке интеллектуальных обновлений - нет
        /// </summary>
        public bool NeedRegister
        {
            get { return needRegister; }
            set { needRegister = value; }
        }

        public bool FilesOnly
        {
            get { return filesOnly; }
            set { filesOnly = value; }
        }

        private bool IsAborted()
        {
            return Processor != null && Processor.IsAbortedByUser;
        }

        /// <summary>
        ///     Следует ли перезаписывать файл, если он существует?
        /// </summary>
        public bool Overwrite { get; set; }

        /// <summary>
        ///     Читать архив из потока
        /// </summary>
        public bool FromStream { get; set; }

        /// <summary>
        ///     Выполнение действия
        /// </summary>
        /// <returns>Возвращает true при успешном выполнении</returns>
        public override bool Do()
        {
            // The list is cleared on each run, so Undo only touches what the latest Do created.
            // The target folder is recorded only if this run created it.
            pathList.Clear();
            if (!Directory.Exists(TargetDir))
            {
                Directory.CreateDirectory(TargetDir);
                PathList.Add(new DirectoryInfo(TargetDir));
            }
            if (IsAborted())
                return false;
            Processor?.ReportProgress(@"Распаковка файлов", StartPercent, true);

            string filePath;

            // Читаем содержимое архива
            var stream = GetArchiveStream();
            // If GetArchiveStream returned null after reporting its error, this constructor throws
            // outside the try block, so the exception reaches the caller instead of becoming a
            // false return.
            var zipArchive = new System.IO.Compression.ZipArchive(stream, ZipArchiveMode.Read);
            var successCount = 0;
            try
            {
                // The trailing separator makes the prefix test in IsInsideDirectory match whole
                // folder names. For example, "C:\App\" does not match "C:\AppOld\x", while
                // "C:\App" would.
                var targetFullPath = Path.GetFullPath(TargetDir);
                if (!targetFullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    targetFullPath += Path.DirectorySeparatorChar;
                // Directory entries have an empty Name, so only files are counted. This total is
                // the denominator for progress.
                var totalFilesCount = zipArchive.Entries.Count(t => !string.IsNullOrEmpty(t.Name));
                for (var i = 0; i < zipArchive.Entries.Count; i++)
                {
                    var entry = zipArchive.Entries[i];

                    // Имя записи может быть пустым (для директорий)
                    var isFile = !string.IsNullOrEmpty(entry.Name);

                    // Если не установлен флаг распаковать только файлы (вместе с поддиректориями)
                    if (!FilesOnly)
                    {
                        // Определяем путь для извлечения элемента
                        filePath = TargetDir + @"\" + entry.FullName;
                        // Checks the combined path after it is made absolute, so an entry name
                        // containing ".." or a rooted path cannot write outside TargetDir.
                        if (!IsInsideDirectory(filePath, targetFullPath))
                            throw new IOException(@"Путь записи архива выходит за пределы целевой папки: " + entry.FullName);

                        // Если запись является директорией - создаем ее и добавляем в список объектов (для отката)
                        if (!isFile && !Directory.Exists(filePath))
                        {
                            Directory.CreateDirectory(filePath);
                            PathList.Add(new DirectoryInfo(filePath));
                        }
                    }
                    // Если флаг установлен, извлекаем только файлы, в корень TargetDir
                    else
                        filePath = TargetDir + @"\" + entry.Name;

                    // Если запись является файлом - распаковываем его
                    if (isFile)
                    {
                        // Zip entry names use '/', so they are converted to backslashes and
                        // doubled separators are collapsed. The path is then checked again,
                        // because in FilesOnly mode this is the first check.
                        filePath = filePath.Replace('/', '\\').Replace(@"\\", @"\");
                        if (!IsInsideDirectory(filePath, targetFullPath))
                            throw new IOException(@"Путь записи архива выходит за пределы целевой папки: " + entry.FullName);
                        // Progress is spread linearly over the files. For example, with Start=10,
                        // End=50 and 5 of 20 files done, this gives 10 + 0.25*40 = 20.
                        currentActionStart = (int)(StartPercent +
                                                        (successCount / (double)totalFilesCount) *
                                                        (EndPercent - StartPercent));
                        Processor?.ReportProgress(@"Распаковка файла " + Path.GetFileName(filePath), currentActionStart, false);

                        FileInfo fi = new FileInfo(filePath);
                        string dirPath = Path.GetDirectoryName(filePath);
                        if (!Directory.Exists(dirPath))
                        {
                            Directory.CreateDirectory(dirPath);
                            PathList.Add(new DirectoryInfo(dirPath));
                        }

                        // Извлекаем файл, если он не существует или разрешена перезапись
                        if (Overwrite || !fi.Exists)
                        {
                            // Распаковываем файл
                            using (var outputFileStream = fi.Create())
                            using (var inputFileStream = entry.Open())
                            {
                                inputFileStream.CopyTo(outputFileStream);
                            }
                            // Only files written here are listed, so Undo and unregistering leave
                            // a skipped pre-existing file alone.
                            PathList.Add(fi); // Сохраняем путь к файлу
                        }

                        successCount++;
                        // Если пользователь принудительно завершил процесс, прерываем распаковку, возвращая фиктивный false
                        if (IsAborted())
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write($@"ExtractFilesAction: error while performing custom action ({Name}): {ex}", ex);

                Processor?.InstallProcessError(@"Распаковка файлов", ex.Message);
                return false;
            }
            finally
            {
                // Disposing the archive and stream in finally also closes the archive file when
                // the user aborts and the method returns early.
                zipArchive.Dispose();
                stream.Close();
                stream.Dispose();
            }

            // Если пользователь принудительно завершил процесс, прерываем распаковку, возвращая фиктивный false
            if (IsAborted())
                return false;
            currentActionIsSuccessful = true;
            Processor?.ReportProgress(@"Распаковка файлов", EndPercent, true);

            // Registration gets an empty progress range (EndPercent to EndPercent), so the bar
            // does not move during it.
            if (!NeedRegister || Product == null)
                return true;
            // Регистрируем распакованные файлы
            return RegisterFiles(PathList, EndPercent, EndPercent);
        }

        /// <summary>
        /// The comparison ignores case because Windows paths are case-insensitive. baseFullPath
        /// must already be absolute and end with a separator.
        /// </summary>
        private static bool IsInsideDirectory(string path, string baseFullPath)
        {
            return Path.GetFullPath(path).StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// An explicit ArchivePath takes precedence over the embedded resource. FromStream chooses
        /// streaming the resource over loading it fully into memory.
        /// </summary>
        private Stream GetArchiveStream()
        {
            if (!string.IsNullOrEmpty(ArchivePath))
                return File.Open(ArchivePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                if (FromStream)
                {
                    return ResourcesProvider.GetStream(ArchiveResource);
                }
                else
                {
                    return new MemoryStream(ResourcesProvider.GetResource(ArchiveResource));
                }
            }
            catch (Exception ex)
            {
                Logger.Write($@"ExtractFilesAction: error while performing custom action ({Name}): {ex}", ex);

                Processor?.InstallProcessError(@"Распаковка файлов", ex.Message);
                return null;
            }
        }

        /// <summary>
        ///     Отмена (откат) действия.
        /// </summary>
        public override void Undo()
        {
            // Registry entries are removed only if extraction finished. A partial run never
            // reached RegisterFiles.
            if (currentActionIsSuccessful)
                UnRegisterFiles(PathList);

            // Проверяем наличие файлов (для удаления) в списке
            if (PathList == null || PathList.Count == 0)
            {
                return;
            }
            // Undo progress runs backwards from the point where extraction stopped down to
            // StartPercent.
            EndPercent = currentActionStart;
            int i;
            var undoFiles = new List<FileInfo>(PathList.FindAll(k => k is FileInfo).Cast<FileInfo>());
            for (i = 0; i < undoFiles.Count; i++)
            {
                try
                {
                    File.Delete(undoFiles[i].FullName);
                }
                catch (Exception ex)
                {
                    Logger.Write($@"ExtractFilesAction: error while performing custom action ({Name}): {ex}", ex);
                }
                // When undoFiles has exactly one entry, the divisor is 0.0. For i=0 this gives
                // 0/0, which is NaN, and casting NaN to int yields an unspecified value.
                currentActionStart = (int)(StartPercent +
                                                (EndPercent - StartPercent) * (undoFiles.Count - 1 - i) / (undoFiles.Count - 1.0));
                // Processor is dereferenced here without a null check, unlike in Do.
                Processor.ReportProgress(@"Удаление файла " + Path.GetFileName(undoFiles[i].Name) + @"...", currentActionStart, false);
            }
            var undoDirectories = new List<DirectoryInfo>(PathList.FindAll(k => k is DirectoryInfo).Cast<DirectoryInfo>());
            // Sorting in reverse ordinal order puts subfolders ahead of their parents.
            // Directory.Delete is not recursive, so a folder is removed only once it is empty, and
            // one that still holds foreign files stays in place.
            undoDirectories.Sort((x, y) => string.Compare(x.FullName, y.FullName, StringComparison.Ordinal) * -1);
            for (i = 0; i < undoDirectories.Count; i++)
            {
                try
                {
                    Directory.Delete(undoDirectories[i].FullName);
                }
                catch(Exception ex)
                {
                    Logger.Write($@"ExtractFilesAction: error while performing custom action ({Name}): {ex}", ex);
                }
            }
        }
    }
}
