/*
 * Copies the entries named in RelativePathList from SourceDir into TargetDir in three passes:
 * directories, then files, then WithRenameList files under new names. Every directory or file it
 * creates is recorded in pathList. Undo uses that list to delete the recorded files first, then
 * the recorded directories, deepest first. When NeedRegister is set, the recorded paths are then
 * passed to the inherited RegisterFiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace InstInterface.InstallerActions {
  /// <summary>
  /// Копирует список файлов в указанную директорию.
  /// </summary>
  public class CopyFilesAction : InstallerAction {
    /// <summary>
    /// Pairs a source entry with the file name it gets inside TargetDir.
    /// </summary>
    public class FileWithRename {
      private FileSystemInfo fileInfo;
      private string          newName;

      public FileSystemInfo FileInfo {
        get { return fileInfo; }
        set { fileInfo = value; }
      }

      public string NewName {
        get { return newName; }
        set { newName = value; }
      }
    }

    #region -Fields-
    private  int                        currentPercent;
    private  bool                       copied;
    private string                       sourceDir;
    /// <summary>
    /// Entry paths are taken from each entry's ToString and joined to SourceDir and TargetDir with
    /// a backslash.
    /// </summary>
    private  List<FileSystemInfo>        relativePathList;
    /// <summary>
    /// Entries are matched by object reference, so this list must hold the same instances that
    /// appear in RelativePathList or WithRenameList.
    /// </summary>
    private  List<FileSystemInfo>        relativeMissList;
    private  List<FileWithRename>        withRenameList;
    private string                       targetDir;
    private bool                         needRegister;
    private readonly List<FileSystemInfo> pathList = new List<FileSystemInfo>();
#endregion

    public CopyFilesAction() {
    }

    public override string Name {
      get { return "JalreRa.InstControl.Actions.CopyFilesAction"; }
    }

    /// <summary>
    /// Директория из которой осуществляется копирование.
    /// </summary>
    public string SourceDir {
      get { return sourceDir; }
      set { sourceDir = value; }
    }

    /// <summary>
    /// Список файлов, копируемых из  директории.
    /// </summary>
    public List<FileSystemInfo> RelativePathList {
      get { return relativePathList; }
      set { relativePathList = value; }
    }

    /// <summary>
    /// Список исключенных файлов.
    /// </summary>
    public List<FileSystemInfo> RelativeMissList {
      get { return relativeMissList; }
      set { relativeMissList = value; }
    }

    /// <summary>
    /// Список файлов с переименованием.
    /// </summary>
    public List<FileWithRename> WithRenameList {
      get { return withRenameList; }
      set { withRenameList = value; }
    }
    
    /// <summary>
    /// Директория копируемых файлов.
    /// </summary>
    public string TargetDir {
      get { return targetDir; }
      set { targetDir = value; }
    }

    public bool NeedRegister {
      get { return needRegister; }
      set { needRegister = value; }
    }

    /// <summary>
    /// Путь до файлов и директорий, полученных в результате распаковки архива.
    /// </summary>
    public List<FileSystemInfo> PathList {get {return pathList;}}

    public override bool Do() {
      try {
        copied = false;
        Processor.ReportProgress("Распаковка файлов", StartPercent, true);
        // по идее путь должен отсутствовать
        int k = 0;
        // TargetDir is recorded only when this action creates it, so Undo removes only directories
        // it made.
        if (!Directory.Exists(TargetDir)) {
          Directory.CreateDirectory(TargetDir);
          pathList.Add(new DirectoryInfo(TargetDir));
        }
        // копируем директории
        foreach(FileSystemInfo path in RelativePathList) {
          if (path is DirectoryInfo) {
            string nextPath = TargetDir + '\\' + path;
            if (!Directory.Exists(nextPath)) {
              Directory.CreateDirectory(nextPath);
              // k counts created directories and copied files together against
              // RelativePathList.Count. Example: range 10–50, four entries, k = 2 gives 10 +
              // (2/4.0) * 40 = 30. Because k++ is post-increment, the first report is
              // StartPercent.
              currentPercent = (int)(StartPercent + ((k++/(double)RelativePathList.Count)*(EndPercent - StartPercent)));
              Processor.ReportProgress(String.Format("Распаковка файла {0}", nextPath.Replace('/', '\\').Replace(@"\/", @"\")), currentPercent, false);
              pathList.Add(new DirectoryInfo(nextPath));
            }
          }
        }

        // копируем файлы
        foreach(FileSystemInfo path in RelativePathList) {
          if (path is FileInfo) {
            string curSourceFile = SourceDir + '\\' + path;
            string curTargetFile = TargetDir + '\\' + path;
            // A file is copied if its source exists, or if it is not in RelativeMissList. So a
            // missing source is skipped only when it is listed there; otherwise File.Copy throws
            // and the whole action fails.
            if (File.Exists(curSourceFile) || RelativeMissList.Find(dir => ReferenceEquals(dir, path)) == null) {
              // An existing target file is overwritten, and its path is still recorded, so Undo
              // deletes it.
              File.Copy(curSourceFile, curTargetFile, true);
              currentPercent = (int)(StartPercent + ((k++/(double)RelativePathList.Count)*(EndPercent - StartPercent)));
              Processor.ReportProgress(String.Format("Распаковка файла {0}", path.Name.Replace('/', '\\').Replace(@"\/", @"\")), currentPercent, false);
              pathList.Add(new FileInfo(TargetDir + '\\' + path));
            }
          }
        }
        // копируем файлы с переименованиями (какие-то специфические файлы)
        if (WithRenameList != null) {
          foreach (FileWithRename file in WithRenameList) {
            if (file.FileInfo is FileInfo) {
              var curSourceFile = SourceDir + '\\' + file.FileInfo.ToString();
              var curTargetFile = TargetDir + '\\' + file.NewName;
              if (File.Exists(curSourceFile) || RelativeMissList.Find(dir => ReferenceEquals(dir, file.FileInfo)) == null) {
                File.Copy(curSourceFile, curTargetFile, true);
                currentPercent = EndPercent;
                Processor.ReportProgress(String.Format("Распаковка файла {0}", file.FileInfo.Name.Replace('/', '\\').Replace(@"\/", @"\")), currentPercent, false);
                pathList.Add(new FileInfo(curTargetFile));
              }
            }
          }
        }
      } catch (Exception ex) {
        Logger.Write("Ошибка при установке " + Name + ": " + ex, ex);
        Processor.InstallProcessError("Ошибка при распаковке файлов, определить причину ошибки можно в логе", ex.Message);
        return false;
      }
      // используется для удаления ранее распакованных
      copied = true;
      Processor.ReportProgress("Распаковка завершена", EndPercent, true);
      if (NeedRegister) {
        // Registration gets a zero-width range at EndPercent, so it does not move the progress
        // bar.
        return RegisterFiles(PathList, EndPercent, EndPercent);
      }
      return true;
    }

    public override void Undo() {
      if (copied) {
        UnRegisterFiles(PathList);
      }
      // If nothing was recorded, there is nothing to delete.
      if (PathList == null || PathList.Count == 0) {
        return;
      }
      // Deletion progress runs backward from the last reported percent down to StartPercent.
      EndPercent = currentPercent;
      // первый cast создает список только файлов, а второй cast - только директорий.
      int i;
      // Files are deleted before directories, so the directories may be empty by the time they are
      // removed.
      var filesList = new List<FileInfo>(PathList.Where(e => e is FileInfo).Cast<FileInfo>());
      for (i = 0; i < filesList.Count; i++) {
        try {
          File.Delete(filesList[i].FullName);
        } catch (Exception ex) {
          Logger.Write("Ошибка при установке " + Name + ": " + ex, ex); 
        }
        // With three files in the range 10–40, the steps go 40, 25, 10 as i runs from 0 to 2.
        currentPercent = (int)(StartPercent + ((EndPercent - StartPercent) * (filesList.Count - 1 - i)) / (double)(filesList.Count - 1));
        Processor.ReportProgress("Удаление файла " + Path.GetFileName(filesList[i].Name) + ": ", currentPercent, false);
      }

      var dirsList = new List<DirectoryInfo>(PathList.Where(e => e is DirectoryInfo).Cast<DirectoryInfo>());
      // Longer full paths sort first, so subdirectories are deleted before their parents.
      // Directory.Delete is not recursive, so a directory that is still non-empty only logs an
      // error.
      dirsList.Sort((d1, d2) => (d1.FullName.Length > d2.FullName.Length) ? -1 : ((d1.FullName.Length < d2.FullName.Length) ? 1 : 0));
      for (i = 0; i < dirsList.Count; i++) {
        try {
          Directory.Delete(dirsList[i].FullName);
        } catch (Exception ex) {
          Logger.Write("Ошибка при установке " + Name + ": " + ex, ex); 
        }
      }

      Processor.ReportProgress("Удаление завершено", StartPercent, true);
    }
  }
}
