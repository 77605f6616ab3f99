/*
 * Deletes a list of files and then a list of directories, reporting progress for each file across
 * the StartPercent to EndPercent range. Every delete failure is logged and skipped, so Do returns
 * true. Directories are deleted longest path first and without the recursive flag, so nested empty
 * folders go before their parents. A folder that is not empty stays. Undo does nothing.
 */
using InstInterface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace InstInterface.InstallerActions
{
    /// <summary>
    /// Действие удаления файлов
    /// </summary>
    public class RemoveFilesAction : InstallerAction
    {
        /// <summary>
        /// Имя события
        /// </summary>
        public override string Name
        {
            get
            {
                return StringRes.axiV2BMMjb;
            }
        }

        /// <summary>
        /// currentPercent holds the last reported progress and is reset to StartPercent on each Do.
        /// </summary>
        int currentPercent;
        
        public List<FileSystemInfo> PathList { get; set; }

        /// <summary>
        /// Действие действия
        /// </summary>
        public override bool Do()
        {   
            // A null or empty list returns true at once, without any progress report.
            if (PathList == null || PathList.Count == 0)
            {
                return true;
            }
                        
            currentPercent = StartPercent;
            
            // Entries are split by runtime type; anything that is neither FileInfo nor
            // DirectoryInfo is ignored.
            List<FileInfo> files = new List<FileInfo>(PathList.FindAll(delegate(FileSystemInfo item)
            {
                return (item is FileInfo);
            }).Cast<FileInfo>());

            List<DirectoryInfo> directories = new List<DirectoryInfo>(PathList.FindAll(delegate(FileSystemInfo item)
            {
                return (item is DirectoryInfo);
            }).Cast<DirectoryInfo>());                        

            for (int counter = 0; counter < files.Count; counter++)
            {
                try
                {
                    File.Delete(files[counter].FullName);
                }
                catch (Exception ex)
                {
                    Logger.Write(StringRes.axbCYTGHfj + Name + StringRes.awQSA9TPZq + ex, ex);     
                }
                
                // Spreads progress linearly over the files. With Start 10, End 50 and 5 files,
                // counters 0, 2 and 4 give 10, 30 and 50. A single file jumps to EndPercent, which
                // also avoids dividing by zero.
                currentPercent = files.Count > 1 ? (int)(StartPercent + ((double)(EndPercent - StartPercent) * counter) / (files.Count - 1)) : EndPercent;
                
                Processor.ReportProgress(StringRes.awodf6fsvT + Path.GetFileName(files[counter].Name), currentPercent, true);
            }

            // Longer full paths sort first, so C:\a\b comes before C:\a; paths of equal length
            // have no fixed order.
            directories.Sort(delegate(DirectoryInfo directory1, DirectoryInfo directory2)
            {
                if (directory2.FullName.Length < directory1.FullName.Length)
                {
                    return -1;
                }
                else
                {
                    if (directory2.FullName.Length == directory1.FullName.Length)
                    {
                        return 0;
                    }
                }

                return 1;
            });

            for (int counter = 0; counter < directories.Count; counter++)
            {
                try
                {
                    // The non-recursive delete throws on a folder that still holds entries, for
                    // example a file whose delete failed above; that exception is only logged.
                    Directory.Delete(directories[counter].FullName);
                }
                catch (Exception ex)
                {
                    Logger.Write(StringRes.axbCYTGHfj + Name + StringRes.awQSA9TPZq + ex, ex);
                }
            }

            Processor.ReportProgress(StringRes.awUFinJZFy, EndPercent, true);

            return true;
        }

        /// <summary>
        /// Действие отката действия
        /// </summary>
        public override void Undo()
        {
        }
    }
}
