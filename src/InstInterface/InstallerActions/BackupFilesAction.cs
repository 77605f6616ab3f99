/*
 * Copies a list of files into a backup tree before installation and moves them back to undo it. Do
 * maps each source path under BackupDirectory. It copies files and creates matching folders for
 * directory entries, recording each successful pair in a history list that Undo later replays.
 * Directory entries are only created in the backup tree, not filled. BackupPathList exposes the
 * produced backup paths to other code.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace InstInterface.InstallerActions
{
    public class BackupFilesAction : InstallerAction
    {
        /// <summary>
        /// One recorded source/backup pair; whether BackupPath is a DirectoryInfo or a FileInfo
        /// tells Undo how to treat it.
        /// </summary>
        public class FileCopyHistory
        {
            public FileSystemInfo SourcePath { get; set; }
            public FileSystemInfo BackupPath { get; set; }
        }

        /// <summary>
        /// Filled by Do in source-list order and read by Undo. Entries are added only after
        /// success, so skipped files are never restored.
        /// </summary>
        private readonly List<FileCopyHistory> _history = 
            new List<FileCopyHistory>();

        public BackupFilesAction()
        {
        }

        public override string Name
        {
            get { return "CreateBackup"; }
        }

        public string BackupDirectory { get; set; }

        public List<FileSystemInfo> SourcePathList { get; set; }

        private readonly List<FileSystemInfo> _backupPathList =
            new List<FileSystemInfo>();

        public List<FileSystemInfo> BackupPathList
        {
            get
            {
                return _backupPathList;
            }
        }
        
        /// <summary>
        /// Returns false and reports an install error only when something outside the per-file copy
        /// throws, such as creating a folder. The history collected up to that point remains for
        /// Undo.
        /// </summary>
        public override bool Do()
        {
            Processor.ReportProgress(Name, StartPercent, true);
            try
            {
                for (int i = 0; i < SourcePathList.Count; i++)
                {
                    // A missing source directory is only logged and skipped; it does not fail the
                    // action.
                    if (SourcePathList[i] is DirectoryInfo)
                    {
                        if (!Directory.Exists(SourcePathList[i].FullName))
                        {
                            Logger.WriteW(
                                String.Format(
                                    "[Object: {0}] Source directory {1} does not exists"
                                    , Name, SourcePathList[i].FullName));
                            continue;
                        }

                        // Remove(0, 2) drops the drive letter and colon, and the rest is appended
                        // with no separator added. So BackupDirectory D:\bak and source
                        // C:\App\a.dll give D:\bak\App\a.dll.
                        string backupPath = BackupDirectory +
                            SourcePathList[i].FullName.Remove(0, 2);

                        if (!Directory.Exists(backupPath))
                        {
                            Directory.CreateDirectory(backupPath);
                        }

                        _history.Add(new FileCopyHistory
                            {
                                SourcePath = new DirectoryInfo(SourcePathList[i].FullName),
                                BackupPath = new DirectoryInfo(backupPath)
                            });

                        _backupPathList.Add(new DirectoryInfo(backupPath));
                    }
                    else
                    {
                        string srcPath = SourcePathList[i].FullName;
                        string backupPath = BackupDirectory + SourcePathList[i].FullName.Remove(0, 2);
                        string backupDir = Path.GetDirectoryName(backupPath);
                        if (!Directory.Exists(backupDir))
                        {
                            Directory.CreateDirectory(backupDir);
                        }

                        try
                        {
                            // Overwrite is true, so a backup file left from an earlier run does
                            // not block the copy.
                            File.Copy(srcPath, backupPath, true);

                        }
                        catch(Exception ex)
                        {
                            // A failed copy is logged and skipped, leaving it out of both the
                            // history and BackupPathList.
                            Logger.Write(String.Format("[Object: {0}] Copy to backup error - {1}", Name, ex), ex);
                            continue;
                        }
                        _history.Add(new FileCopyHistory
                        {
                            SourcePath = new FileInfo(srcPath),
                            BackupPath = new FileInfo(backupPath)
                        });

                        _backupPathList.Add(new FileInfo(backupPath));
                        // Progress is spread linearly over the list index. With StartPercent 10,
                        // EndPercent 50 and five entries, index 2 gives 10 + 40*2/4 = 30.
                        // Max(Count - 1, 1) avoids dividing by zero for a single entry.
                        Processor.ReportProgress("Copied: " +
                            Path.GetFileName(SourcePathList[i].Name),
                            (int)(StartPercent + (double)((EndPercent - StartPercent) * i) / Math.Max(SourcePathList.Count - 1, 1)), false);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write("[Object: " + Name + "] Error - " + ex, ex);
                Processor.InstallProcessError(
                    "Copy to backup error", ex.Message);
                return false;

            }
            Processor.ReportProgress("Copied files", EndPercent, true);
            return true;
        }



        /// <summary>
        /// Walks the history in recorded order and moves each backup file back over its source, so
        /// the backup copy is consumed. Progress runs from EndPercent back down to StartPercent.
        /// </summary>
        public override void Undo()
        {
            Processor.ReportProgress("Restoring original files", EndPercent, true);
            try
            {
                foreach (FileCopyHistory fs in _history)
                {
                    if (fs.BackupPath is DirectoryInfo)
                    {
                        // Only recreates a missing source folder; its contents are not touched.
                        if (!fs.SourcePath.Exists)
                            Directory.CreateDirectory(fs.SourcePath.FullName);
                    }
                    else
                    {
                        string srcDir = Path.GetDirectoryName(fs.SourcePath.FullName);
                        if (!Directory.Exists(srcDir))
                        {
                            Directory.CreateDirectory(srcDir);
                        }
                        // Do copied the file, so the original (or the installer's new file) still
                        // stands there; it is removed first, as File.Move does not overwrite.
                        File.Delete(fs.SourcePath.FullName);
                        File.Move(fs.BackupPath.FullName, fs.SourcePath.FullName);
                    }
                }
            }
            catch(Exception ex)
            {
                // The first failure ends restoring, so later entries stay in the backup tree and
                // no final progress is reported.
                Logger.Write("[Object: " + Name + "] Error - " + ex, ex);
                return;
            }
            Processor.ReportProgress("Restored files", StartPercent, true);
        }

    }
}
