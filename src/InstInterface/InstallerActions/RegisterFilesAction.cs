/*
 * Registers a list of file-system entries through the base class's RegisterFiles helper, and on
 * Undo unregisters the same list with UnRegisterFiles.
 */
using InstInterface;
using System.Collections.Generic;
using System.IO;

namespace InstInterface.InstallerActions
{
    /// <summary>
    /// Регистрация файлов
    /// </summary>
    public class RegisterFilesAction : InstallerAction
    {
        public RegisterFilesAction()
        {
        }
        /// <summary>
        /// Имя события
        /// </summary>
        public override string Name
        {
            get
            {
                return StringRes.ax8tFW6i5z;
            }
        }

        List<FileSystemInfo> fileList;
        public List<FileSystemInfo> FileList
        {
            get
            {
                return fileList;
            }
            set
            {
                fileList = value;
            }
        }

        /// <summary>
        /// Действие действия
        /// </summary>
        public override bool Do()
        {
            // FileList must be set before Do, and StartPercent is passed for both progress
            // arguments.
            return RegisterFiles(FileList, StartPercent, StartPercent);
        }

        /// <summary>
        /// Действие отката действия
        /// </summary>
        public override void Undo()
        {
            // Undo reads FileList again, so a list replaced after Do changes what is unregistered.
            UnRegisterFiles(FileList);
        }
    }
}
