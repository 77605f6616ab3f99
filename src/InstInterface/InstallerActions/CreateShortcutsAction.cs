/*
 * Creates .lnk shortcuts for each entry of ShortcutsForCreate, on the desktop or in a Programs
 * menu folder named after the product's manufacturer and name. It does this through a late-bound
 * COM object's CreateShortcut. Each created link file, and the menu folder when this action
 * creates it, is recorded in fileList. Undo deletes the recorded files first and then the recorded
 * directories.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace InstInterface.InstallerActions {
  /// <summary>
  /// Создает ярлыки на рабочем столе и/или в меню "Пуск".
  /// </summary>
  public class CreateShortcutsAction: InstallerAction {
    readonly List<FileSystemInfo> fileList = new List<FileSystemInfo>();
    private List<ProductShortcut> shortcutsForCreate; 

    public CreateShortcutsAction() {
    }

    public override string Name {
      get { return "JalreRa.InstControl.Actions.CreateShortcutsAction"; }
    }

    public List<FileSystemInfo> FileList { get { return fileList; } }

    /// <summary>
    /// Ярлыки.
    /// </summary>
    public List<ProductShortcut> ShortcutsForCreate {
      get { return shortcutsForCreate; }
      set { shortcutsForCreate = value; }
    }

    public override bool Do() {
      try {
        // With no shortcut list there is nothing to do, and the action counts as successful.
        if (ShortcutsForCreate == null) {
          return true;
        }
        foreach (var shortcut in ShortcutsForCreate) {
          if (shortcut.Destination == ShortcutDestinationEnum.Desktop) {
            // Add shortcut to the desktop
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // The COM object is created through its CLSID and used through dynamic, so member
            // names are resolved only at run time.
            dynamic lnkReciver = Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
            var link = folder + @"\" + shortcut.Name + ".lnk";
            dynamic lnk = lnkReciver.CreateShortcut(link);
            lnk.TargetPath = shortcut.TargetPath;
            lnk.WindowStyle = 1;
            lnk.IconLocation = shortcut.IconLocation;
            // The working directory is the folder of the target file.
            lnk.WorkingDirectory = Path.GetDirectoryName(shortcut.TargetPath);
            lnk.Save();
            // - для корректного удаления файл должен быть создан не через COM интерфейс
            FileList.Add(new FileInfo(link));
          }

          if (shortcut.Destination == ShortcutDestinationEnum.ProgramsMenu) {
            // Add shortcut to the Programs menu
            var folder =  Environment.GetFolderPath(Environment.SpecialFolder.Programs) + @"\" +
                          Product.ProductDescription.Manufacturer + @"\" + Product.ProductDescription.Name + @"\";
            // The menu folder is recorded only if this action creates it, so Undo never removes a
            // folder that already existed.
            if (!Directory.Exists(folder)) {
              Directory.CreateDirectory(folder);
              FileList.Add(new DirectoryInfo(folder));
            }
            dynamic lnkReciver = Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
            var link = folder + @"\" + shortcut.Name + ".lnk";
            dynamic lnk = lnkReciver.CreateShortcut(link);
            lnk.TargetPath = shortcut.TargetPath;
            lnk.WindowStyle = 1;
            lnk.IconLocation = shortcut.IconLocation;
            lnk.WorkingDirectory = Path.GetDirectoryName(shortcut.TargetPath);
            lnk.Save();
            // - для корректного удаления файл должен быть создан не через COM интерфейс
            FileList.Add(new FileInfo(link));
          }
        }
      } catch (Exception ex) {
        // A failure is logged and reported only through the false return value.
        Logger.Write("Ошибка при установке " + Name + ": " + ex, ex);
        return false;
      }
      return true;
    }

    public override void Undo() {
      foreach (FileInfo fd in FileList.OfType<FileInfo>()) {
        try {
          File.Delete(fd.FullName);
        } catch (Exception ex) {
          Logger.Write("Ошибка при установке " + Name + ": " + ex, ex); 
        }
      }
      // Directories are removed after their link files, since Directory.Delete without the
      // recursive flag fails on a non-empty folder.
      foreach (DirectoryInfo di in FileList.OfType<DirectoryInfo>()) {
        try {
          Directory.Delete(di.FullName);
        } catch (Exception ex) {
          Logger.Write("Ошибка при установке " + Name + ": " + ex, ex); 
        }
      }
    }
  }
}
