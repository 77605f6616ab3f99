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
        byte[] replacedContent;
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
                // WriteAllBytes overwrites an existing file, whose content is kept for Undo, and
                // does not create missing folders.
                replacedContent = File.Exists(SavePath) ? File.ReadAllBytes(SavePath) : null;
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
            // Undo puts back a file that Do overwrote and deletes one that Do created.
            try
            {
                if (replacedContent != null)
                    File.WriteAllBytes(SavePath, replacedContent);
                else
                    File.Delete(SavePath);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Empty, ex);
            }
        }
    }
}
