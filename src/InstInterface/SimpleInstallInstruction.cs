/*
 * Base class for products installed by unpacking one archive into InstallPath\<product name>\.
 * Installing registers the product, extracts the archive and creates an uninstaller. Uninstalling
 * lists the files, removes them and unregisters the product. Updating does nothing. Subclasses
 * fill the protected fields, which decide the archive, the uninstaller DLL and which shortcuts are
 * made and where they point.
 */
using InstInterface.InstallerActions;
using System.Collections.Generic;

namespace InstInterface
{
    public abstract class SimpleInstallInstruction : ProductInstallInstructionBase
    {
        /// <summary>
        /// Both is Desctop | ProgramsMenu, which is 3.
        /// </summary>
        public enum NeededShortcutsEnum
        {
            None = 0,
            Desctop = 1,
            ProgramsMenu = 2,
            Both = Desctop | ProgramsMenu
        }

        #region Inner fields

        protected string SourceArchiveName;
        protected string SelfDllName;
        protected NeededShortcutsEnum NeededShortcuts;

        protected string ShortcutName;
        protected string ShortcutIconFile;
        protected string ShortcutTargetFile;

        #endregion

        protected SimpleInstallInstruction() { }

        /// <summary>
        /// StartPercent values of 0, 10 and 90 split the progress range between the three steps, in
        /// the order they are added.
        /// </summary>
        protected override List<InstallerAction> InstallActions()
        {
            var res = new List<InstallerAction>();

            var registerAction = new RegisterProductAction { StartPercent = 0 };
            // The trailing backslash makes TargetDir a folder path. For example, InstallPath
            // "C:\Apps" and product "Viewer" give "C:\Apps\Viewer\".
            var extractAction = new ExtractFilesAction
            {
                StartPercent = 10,
                NeedRegister = true,
                ArchivePath = SourceArchiveName,
                TargetDir = InstructionProcessor.InstallPath + @"\" + ProductDescription.Name + @"\"
            };
            // SelfDllName is passed on as the DLL the uninstaller uses.
            var createUninstallerAction = new CreateUninstallerAction
            {
                StartPercent = 90,
                UninstallDllName = SelfDllName
            };

            res.Add(registerAction);
            res.Add(extractAction);
            res.Add(createUninstallerAction);

            return res;
        }

        protected override List<InstallerAction> UninstallActions()
        {
            var res = new List<InstallerAction>();

            // The file list is read first so the removal step has paths to delete, and the product
            // is unregistered last.
            var getListAction = new GetFileListAction { StartPercent = 0 };
            var removeAction = new RemoveFilesAction
            {
                StartPercent = 10,
                PathList = getListAction.PathList
            };
            var unregisterAction = new UnregisterProductAction { StartPercent = 90 };

            res.Add(getListAction);
            res.Add(removeAction);
            res.Add(unregisterAction);

            return res;
        }

        protected override List<ProductShortcut> GetShortcuts()
        {
            var res = new List<ProductShortcut>();

            // Values are compared with ==, not tested as flags, so only Both or the exact single
            // value adds each shortcut, and None adds nothing.
            if (NeededShortcuts == NeededShortcutsEnum.Both || NeededShortcuts == NeededShortcutsEnum.Desctop)
            {
                var sh0 = new ProductShortcut
                {
                    Destination = ShortcutDestinationEnum.Desctop,
                    Name = string.IsNullOrEmpty(ShortcutName) ? ProductDescription.Name : ShortcutName,
                    IconLocation = InstructionProcessor.InstallPath + @"\" + ProductDescription.Name + @"\" + ShortcutIconFile,
                    TargetPath = InstructionProcessor.InstallPath + @"\" + ProductDescription.Name + @"\" + ShortcutTargetFile
                };

                res.Add(sh0);
            }
            if (NeededShortcuts == NeededShortcutsEnum.Both || NeededShortcuts == NeededShortcutsEnum.ProgramsMenu)
            {
                var sh1 = new ProductShortcut
                {
                    Destination = ShortcutDestinationEnum.ProgramsMenu,
                    Name = string.IsNullOrEmpty(ShortcutName) ? ProductDescription.Name : ShortcutName,
                    IconLocation = InstructionProcessor.InstallPath + @"\" + ProductDescription.Name + @"\" + ShortcutIconFile,
                    TargetPath = InstructionProcessor.InstallPath + @"\" + ProductDescription.Name + @"\" + ShortcutTargetFile
                };

                res.Add(sh1);
            }

            return res;
        }

        protected override List<InstallerAction> UpdateActions()
        {
            // Returns an empty list, so updating such a product runs no actions.
            return new List<InstallerAction>();
        }
    }
}
