/*
 * For each license, queues three steps in a composite action: save the license bytes, extract that
 * file as an archive into its own folder with registration, and pause for half a second. It then
 * runs the composite with this action's product, processor and percent range. The save path is
 * CustomSaveDir when it is set. Otherwise it comes from a format that takes the install path (from
 * Processor, else CustomInstallDir) and a product description (from Product, else CustomProduct).
 * The composite is created once per instance and never cleared, so a second Do also runs the steps
 * queued earlier.
 */
using InstInterface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace InstInterface.InstallerActions
{
    /// <summary>
    /// Действие создания лицензии
    /// </summary>
    public class SetLicensesAction : InstallerAction
    {
        /// <summary>
        /// Имя события
        /// </summary>
        public override string Name
        {
            get
            {
                return StringRes.axGUE_9iuG;
            }
        }

        private CompositeAction actions = new CompositeAction();

        public List<ILicense> Licenses { get; set; }

        public string CustomInstallDir { get; set; }

        public ProductDescription CustomProduct { get; set; }

        public string CustomSaveDir { get; set; }

        public string LocalExtractDirectory { get; set; }

        /// <summary>
        /// Действие действия
        /// </summary>
        public override bool Do()
        {
            {
                List<string> savePathList = new List<string>();
                // Licenses must be set before Do; a null list throws here, outside any catch.
                foreach (ILicense license in Licenses)
                {
                    string savePath;
                    // A null license is logged and skipped, and no steps are queued for it.
                    if (license == null)
                    {
                        Logger.WriteE(StringRes.awwY_D0A14);
                        continue;
                    }

                    if (string.IsNullOrEmpty(CustomSaveDir))
                    {
                        // With no Processor and no Product, CustomInstallDir and CustomProduct
                        // must be set, or the format call below fails on a null description.
                        string appPath = Processor == null ? CustomInstallDir : Processor.InstallPath;

                        var productDesc = Product == null ? CustomProduct : Product.ProductDescription;

                        savePath = string.Format(StringRes.LicenseSavePathFormat, new object[] { appPath, productDesc.Locale, productDesc.Name, productDesc.Version, LocalExtractDirectory });
                    }

                    else
                    {
                        // CustomSaveDir is used as the full file path for every license. Steps run
                        // in order, so each license is extracted before the next one overwrites
                        // the file.
                        savePath = CustomSaveDir;
                    }

                    savePathList.Add(savePath);

                    actions.Actions.Add(new SaveFileAction  {SavePath = savePath, FileContent = license.Content});

                    // The saved file is the archive, and its containing folder is the extraction
                    // target.
                    actions.Actions.Add(new ExtractFilesAction { TargetDir = Path.GetDirectoryName(savePath), ArchivePath = savePath, NeedRegister = true, FilesOnly = true });

                    actions.Actions.Add(new CustomAction { CustomName = StringRes.axUOMlO2OR, DoFunc = delegate
                                          {
                                              Thread.Sleep(500); 
                                              return true; 
                                          } });
                }

                // The composite inherits this action's context and range; Do returns whatever the
                // composite returns.
                actions.Product = Product;
                actions.Processor = Processor;
                actions.StartPercent = StartPercent;
                actions.EndPercent = EndPercent;
                return actions.Do();
            }
            
        }

        /// <summary>
        /// Действие отката действия
        /// </summary>
        public override void Undo()
        {
        }
    }
}
