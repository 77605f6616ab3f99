/*
 * Builds and runs a four-step CompositeAction that installs the uninstaller. The steps extract the
 * uninstaller archive, write the product XML file, copy Uninstall.dll up one level, and register
 * the XML file and the DLL. All paths hang off a per-product folder under Processor.InstallPath.
 * Undo hands off to the same composite, which rolls back the steps it reached.
 */
using System.IO;
using System.Collections.Generic;

namespace InstInterface.InstallerActions {
  /// <summary>
  /// Action для создания деинсталлятора.
  /// </summary>
  public class CreateUninstallerAction : InstallerAction {
    /// <summary>
    /// Kept as a field so Undo reaches the same composite, and its progress through the steps, that
    /// Do ran.
    /// </summary>
    private readonly CompositeAction resultAction = new CompositeAction();
    private string uninstallResourceName;
    private string uninstallDllName;

    public CreateUninstallerAction() {
    }

    public override string Name {
      get { return "Создание деинсталлятора"; }
    }

    /// <summary>
    /// Имя архива с деинсталлятором.
    /// </summary>
    public string UninstallResourceName {
      get { return uninstallResourceName; }
      set { uninstallResourceName = value; }
    }

    /// <summary>
    /// Имя dll-библиотеки деинсталлятора.
    /// </summary>
    public string UninstallDllName {
      get { return uninstallDllName; }
      set { uninstallDllName = value; }
    }

    public override bool Do() {
      // Example: InstallPath C:\App, locale ru, name X, version 1.0 gives
      // C:\App\Uninstall\ru.X.1.0.
      var progDirectory = string.Format(@"{0}\Uninstall\{1}.{2}.{3}",
                                        Processor.InstallPath,
                                        Product.ProductDescription.Locale,
                                        Product.ProductDescription.Name,
                                        Product.ProductDescription.Version);

      var unpackAction = new ExtractFilesAction {
                                                  ArchiveResource = UninstallResourceName,
                                                  NeedRegister = true,
                                                  TargetDir = (progDirectory + @"\Uninstall")
                                                };

      var uninstallFile = progDirectory + @"\Product.xml";
      var xmlAction = new CustomAction {
                                         CustomName = "Запись файла описания продукта",
                                         StartPercent = 80,
                                         DoFunc = () => {
                                                          Product.SaveProductXmlFile(uninstallFile);
                                                          return true;
                                                        },
                                         UndoFunc = () => File.Delete(uninstallFile)
                                       };

      var copyAction = new CopyFileAction { 
                                            FilePath = progDirectory + @"\Uninstall\Uninstall.dll",
                                            CopyFilePath = progDirectory + @"\Uninstall.dll"
                                          };

      var registerAction = new RegisterFilesAction { 
                                                     StartPercent = 90,
                                                     FileList = new List<FileSystemInfo> {
                                                                                            new FileInfo(uninstallFile),
                                                                                            new FileInfo(progDirectory + @"\Uninstall.dll")
                                                                                          }
                                                   };

      resultAction.Product = Product;
      resultAction.Processor = Processor;
      resultAction.StartPercent = StartPercent;
      resultAction.EndPercent = EndPercent;
      // The list is cleared so that running Do again does not pile up duplicate steps.
      resultAction.Actions.Clear();
      resultAction.Actions.Add(unpackAction);
      resultAction.Actions.Add(xmlAction);
      resultAction.Actions.Add(copyAction);
      resultAction.Actions.Add(registerAction);
      return resultAction.Do();
    }

    public override void Undo() {
      resultAction.Undo();
    }
  }
}
