using InstInterface;
using System;
using System.IO;

namespace InstInterface.InstallerActions
{
    /// <summary>
    /// Действие сохранения файла
    /// </summary>
    public class SaveFileAction : InstallerAction
    {
        /// <summary>
        /// Имя события
        /// </summary>
        public override string Name
        {
            get
            {
                return StringRes.awjqoTjZ_C;
            }
        }

        string savePath;
        public string SavePath
        {
            get
            {
                return savePath;
            }
            set
            {
                savePath = value;
            }
        }

        byte[] fileContent;
        public byte[] FileContent
        {
            get
            {
                return fileContent;
            }
            set
            {
                fileContent = value;
            }
        }

        /// <summary>
        /// Действие действия
        /// </summary>
        public override bool Do()
        {
            try
            {
                // WriteAllBytes overwrites an existing file and does not create missing folders.
                System.IO.File.WriteAllBytes(SavePath, FileContent);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(StringRes.ax4grGDPos, Name, ex), ex);

                // Processor may be null when the action runs outside an installer, so only the log
                // is written then.
                if (Processor != null)
                {
                    Processor.InstallProcessError(StringRes.axbCYTGHfj + Name + StringRes.ax2_5VSpUg, ex.Message);
                }

                return false;
            }
        }

        /// <summary>
        /// Действие отката действия
        /// </summary>
        public override void Undo()
        {
            // Undo deletes the file even if it existed before Do overwrote it.
            try
            {
                File.Delete(SavePath);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Empty, ex);
            }
        }
    }
}
