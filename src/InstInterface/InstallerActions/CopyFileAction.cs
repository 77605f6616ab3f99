using System;
using System.IO;

namespace InstInterface.InstallerActions {
  /// <summary>
  /// Копирование файла.
  /// </summary>
  public class CopyFileAction : InstallerAction {
    private string filePath;
    private string copyFilePath;
    private byte[] replacedContent;

    /// <summary>
    /// Конструктор
    /// </summary>
    public CopyFileAction() {
    }

    public override string Name {
      get { return "Копирование файла"; }
    }

    /// <summary>
    /// Путь до копируемого файла.
    /// </summary>
    public String FilePath {
      get { return filePath; }
      set { filePath = value; }
    }

    /// <summary>
    /// Новый путь файла.
    /// </summary>
    public String CopyFilePath {
      get { return copyFilePath; }
      set { copyFilePath = value; }
    }

    public override bool Do() {
      try {
        Processor.ReportProgress(String.Format("копирование файла"), StartPercent, true);
        // The true argument overwrites an existing target file; its content is kept for Undo.
        replacedContent = File.Exists(CopyFilePath) ? File.ReadAllBytes(CopyFilePath) : null;
        File.Copy(FilePath, CopyFilePath, true);
        Processor.ReportProgress("копирование файла завершено", EndPercent, true);
        return true;
      } catch (Exception ex) {
        Logger.Write(String.Format("Ошибка при установке {0}: {1}", Name, ex), ex);
        if (Processor != null)
          Processor.InstallProcessError("Ошибка при установке " + Name + ": ", ex.Message);
        return false;
      }
    }

    /// <summary>
    /// Deletes only the copy, or puts back the file it replaced. Any error is logged and
    /// swallowed, so the rollback goes on.
    /// </summary>
    public override void Undo() {
      try {
        if (replacedContent != null)
          File.WriteAllBytes(copyFilePath, replacedContent);
        else
          File.Delete(copyFilePath);
      }
      catch (Exception ex) {
        Logger.Write(String.Empty, ex);
      }
      // Reports StartPercent because rolling back returns progress to where this step began.
      Processor.ReportProgress("удаление файла", StartPercent, true);
    }
  }
}
