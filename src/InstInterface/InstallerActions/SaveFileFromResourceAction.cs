/*
 * Writes a resource's bytes to FilePath and, when NeedRegister is set, registers the file through
 * the base class helper. Any failure in Do is logged, reported as an install error when a
 * Processor is set, and returns false. Undo deletes the file and then unregisters it.
 */
using InstInterface;
using System;
using System.Collections.Generic;
using System.IO;

namespace InstInterface.InstallerActions
{
    /// <summary>
    /// Действие сохранения файла из ресурсов
    /// </summary>
    public class SaveFileFromResourceAction : InstallerAction
    {
        /// <summary>
        /// Имя события
        /// </summary>
        public override string Name
        {
            get
            {
                return StringRes.axhBSDHWV8;
            }
        }

        string resName;
        public string ResourceName
        {
            get
            {
                return resName;
            }
            set
            {
                resName = value;
            }
        }

        string filePath;
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
            }
        }

        bool needRegister;
        public bool NeedRegister
        {
            get
            {
                return needRegister;
            }
            set
            {
                needRegister = value;
            }
        }

        /// <summary>
        /// Действие действия
        /// </summary>
        public override bool Do()
        {
            try
            {
                byte[] content = ResourcesProvider.GetResource(ResourceName);

                // WriteAllBytes replaces an existing file without keeping its old bytes, so Undo
                // deletes rather than restores. A missing folder or null content throws into the
                // catch below.
                System.IO.File.WriteAllBytes(FilePath, content);

                if (NeedRegister)
                {
                    List<FileSystemInfo> pathFiles = new List<FileSystemInfo>();
                            pathFiles.Add(new FileInfo(FilePath));
                    // A one-entry list is registered with EndPercent for both progress arguments,
                    // and Do returns the helper's result.
                    return RegisterFiles(pathFiles, EndPercent, EndPercent);
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(StringRes.ax4grGDPos, Name, ex), ex);

                if (Processor != null)
                {
                    Processor.InstallProcessError(StringRes.axbCYTGHfj + Name + StringRes.awM9UWKqEu, ex.Message);
                }

                return false;
            }
        }

        /// <summary>
        /// Действие отката действия
        /// </summary>
        public override void Undo()
        {
            try
            {
                // File.Delete does not throw for a missing file, so unregistering still runs; if
                // the delete throws, for example on a locked file, unregistering is skipped.
                File.Delete(FilePath);
                List<FileSystemInfo> pathFiles = new List<FileSystemInfo>();
                       pathFiles.Add(new FileInfo(FilePath));
                UnRegisterFiles(pathFiles);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Empty, ex);
            }
        }
    }
}
