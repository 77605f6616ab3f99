/*
 * Copies the files of FolderPath into CopyFolderPath and, unless NotCopySubDirectories is set,
 * walks its subdirectories breadth-first with a queue, recreating the tree. Files are filtered by
 * bare file name through WhiteList and BlackList. Every copied target path is kept in copiedFiles.
 * Undo deletes those files and then removes CopyFolderPath if it ends up with no files and no
 * subdirectories. A missing source folder only logs a warning, and Do still reports success.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace InstInterface.InstallerActions {
  /// <summary>
  /// Копирование директирии.
  /// </summary>
  public class CopyFolderAction: InstallerAction {
    private List<string> copiedFiles;
    private string folderPath;
    private string copyFolderPath;
    /// <summary>
    /// A null or empty list places no limit; otherwise only file names exactly contained in it are
    /// copied.
    /// </summary>
    private List<string> whiteList;
    /// <summary>
    /// A null or empty list excludes nothing; otherwise exactly matching file names are skipped.
    /// </summary>
    private List<string> blackList;
    private bool overwrite;
    private bool notCopySubDirectories;

    /// <summary>
    /// Конструктор
    /// </summary>
    public CopyFolderAction() {
    }
    
    /// <summary>
    /// Путь до директории.
    /// </summary>
    public string FolderPath {
      get { return folderPath; }
      set { folderPath = value; }
    }

    /// <summary>
    /// Путь для копируемой директории.
    /// </summary>
    public string CopyFolderPath {
      get { return copyFolderPath; }
      set { copyFolderPath = value; }
    }

    /// <summary>
    /// Список вхождения.
    /// </summary>
    public List<string>  WhiteList {
      get { return whiteList; }
      set { whiteList = value; }
    }

    /// <summary>
    /// Список исключения.
    /// </summary>
    public List<string> BlackList {
      get { return blackList; }
      set { blackList = value; }
    }

    /// <summary>
    /// Параметр перезаписи.
    /// </summary>
    public bool Overwrite {
      get { return overwrite; }
      set { overwrite = value; }
    }

    /// <summary>
    /// Не копировать подкаталоги.
    /// </summary>
    public bool NotCopySubDirectories {
      get { return notCopySubDirectories; }
      set { notCopySubDirectories = value; }
    }

    public override string Name {
      get { return "JalreRa.InstControl.Actions.CopyFolderAction"; }
    }

    public override bool Do() {
      try {
        if (Directory.Exists(FolderPath)) {
          Processor.ReportProgress(String.Format("Копирование директории {0} в {1}",
                                                 FolderPath, CopyFolderPath), StartPercent, true);
          // создаем директорию назначения
          if (!Directory.Exists(CopyFolderPath)) {
            Directory.CreateDirectory(CopyFolderPath);
          }
          // copiedFiles is created only when the source folder exists.
          copiedFiles = new List<string>();
          foreach (var f in Directory.GetFiles(FolderPath)) {
            var fname = Path.GetFileName(f);
            // Filtering compares only the file name, so the same name is matched in every
            // subdirectory.
            if (!((WhiteList != null && WhiteList.Count > 0) && !WhiteList.Contains(fname))) {
              if (!((BlackList != null && BlackList.Count > 0) && BlackList.Contains(fname))) {
                var filePath = String.Format(@"{0}\{1}", CopyFolderPath, fname);
                // With Overwrite false, an existing target is left alone and not recorded, so Undo
                // will not delete it.
                if (Overwrite || !File.Exists(filePath)) {
                  if (File.Exists(f)) {
                    File.Copy(f, filePath, true);
                    copiedFiles.Add(filePath);
                  }
                }
              }
            }
          }
          if (!NotCopySubDirectories) {
            // Each dequeued directory enqueues its own subdirectories, so all levels are visited
            // without recursion.
            var queue = new Queue<string>(Directory.GetDirectories(FolderPath));
            while (queue.Count > 0) {
              var dir = queue.Dequeue();
              foreach (var s in Directory.GetDirectories(dir)) {
                queue.Enqueue(s);
              }
              // The relative path is found by removing the source prefix, with or without a
              // trailing backslash. Example: FolderPath C:\src and dir C:\src\a\b give a\b, which
              // is then combined with CopyFolderPath.
              var targetPath = FolderPath.EndsWith(@"\") ? dir.Replace(FolderPath, String.Empty) : dir.Replace(FolderPath + @"\", String.Empty);
              var copyPath = Path.Combine(CopyFolderPath, targetPath);
              // Subdirectories are created even when no file in them passes the filters. They are
              // not recorded, so Undo does not remove them.
              if (!Directory.Exists(copyPath)) {
                Directory.CreateDirectory(copyPath);
              }
              foreach (var f in Directory.GetFiles(dir)) {
                var fname = Path.GetFileName(f);
                if (!(WhiteList != null && WhiteList.Count > 0 && !WhiteList.Contains(fname))) {
                  if (!(BlackList != null && BlackList.Count > 0 && BlackList.Contains(fname))) {
                    var filePath = String.Format(@"{0}\{1}", copyPath, fname);
                    if (Overwrite || !File.Exists(filePath)) {
                      if (File.Exists(f)) {
                        File.Copy(f, filePath, true);
                        copiedFiles.Add(filePath);
                      }
                    }
                  }
                }
              }
            }
          }
        } else {
          Logger.Write(String.Format("{0} - директории для копирования не найдены: {1}", Name, FolderPath), Logger.MessageStatus.Warning);
        }
        Processor.ReportProgress(String.Format("Копирование директории {0} в {1} успешно завершено",
          FolderPath, CopyFolderPath), EndPercent, true);
        return true;
      } catch (Exception ex) {
        Logger.Write(String.Format("Ошибка при установке {0}: {1}", Name, ex), ex);
        if (Processor != null)
          Processor.InstallProcessError("Ошибка при установке " + Name + ": ", ex.Message);
        return false;
      }
    }

    public override void Undo() {
      try {
        foreach (var f in copiedFiles) {
          if (File.Exists(f)) {
            File.Delete(f);
          }
        }
        // The target folder is removed only if it is completely empty, so pre-existing content
        // keeps it in place.
        if (Directory.Exists(CopyFolderPath) && 
            Directory.GetFiles(CopyFolderPath).Length == 0 && 
            Directory.GetDirectories(CopyFolderPath).Length == 0) {
          Directory.Delete(CopyFolderPath);
        }
      } catch (Exception ex) {
        Logger.Write(String.Empty, ex);
      }
      Processor.ReportProgress("Удаление папки", StartPercent, true);
    }
  }
}
