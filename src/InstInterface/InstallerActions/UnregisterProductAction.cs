/*
 * Removes the product's per-user registry entries: the resource key below the manufacturer key,
 * and the uninstall entry. Before each delete, the key is snapshotted with
 * RegistryUtilities.DumpKey so that Undo can rebuild it with RestoreKey. Names come from Updated
 * when it is set, otherwise from the current product. Do returns true even when a removal fails,
 * because errors are only logged.
 */
using InstInterface;
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace InstInterface.InstallerActions
{
    /// <summary>
    /// Действие удаления продукта
    /// </summary>
    public class UnregisterProductAction : InstallerAction
    {
        public UnregisterProductAction()
        {
        }
        /// <summary>
        /// When non-null, Updated replaces Product.ProductDescription as the source of every name
        /// used by Do.
        /// </summary>
        public ProductDescription Updated { get; set; }

        /// <summary>
        /// Имя события
        /// </summary>
        public override string Name
        {
            get
            {
                return StringRes.awGlnPCT9esXuinstmsiiuyj;
            }
        }

        List<RegistryUtilities.RegKeyDump> regDumpList = new List<RegistryUtilities.RegKeyDump>();

        /// <summary>
        /// Действие действия
        /// </summary>
        public override bool Do()
        {
            ProductDescription productDesc = Updated ?? Product.ProductDescription;
            // Old-style installs use the bare Name for both keys; otherwise the same formats as
            // product registration are used, so the same keys are found.
            string fullName = productDesc.OldInstallStyle ? productDesc.Name : string.Format(StringRes.axiOZfnYLj, productDesc.Name, productDesc.Locale, productDesc.Version);
            string milkResGuid = productDesc.OldInstallStyle ? productDesc.Name : string.Format(StringRes.axJoH3J094, productDesc.Locale, productDesc.Name, productDesc.Version);
            // Cleared on each Do, so Undo restores only the keys removed by the latest run.
            regDumpList.Clear();
            try
            {
                string parentKeyPath = StringRes.ax_R70ijra + productDesc.Manufacturer;
                using (RegistryKey parentKey = Registry.CurrentUser.OpenSubKey(parentKeyPath, true))
                {
                    // The resource key is opened read-only and dumped before the delete below.
                    using (RegistryKey uninstSubKey = parentKey?.OpenSubKey(milkResGuid))
                    {
                        if (uninstSubKey != null)
                        {
                            regDumpList.Add(RegistryUtilities.DumpKey(uninstSubKey));
                        }
                    }
                    // A missing manufacturer or resource key is skipped, so the uninstall entry
                    // below is still removed.
                    parentKey?.DeleteSubKeyTree(milkResGuid, false);
                }

                // If the uninstall path is missing, uinstallKey is null and the next call throws.
                // That exception is logged, the resource key stays removed, and its dump is kept
                // for Undo.
                using (RegistryKey uinstallKey = Registry.CurrentUser.OpenSubKey(StringRes.awFNC1uHdw , true))
                {
                    using (RegistryKey programKey = uinstallKey.OpenSubKey(fullName))
                    {
                        if (programKey != null)
                        {
                            regDumpList.Add(RegistryUtilities.DumpKey(programKey));
                        }
                    }

                    // With throwOnMissingSubKey set to false, a missing entry is not an error.
                    uinstallKey.DeleteSubKey(fullName, false);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(StringRes.axbCYTGHfj + Name + StringRes.awQSA9TPZq + ex, ex);
            }

            Processor.ReportProgress(StringRes.awGlnPCT9esXuinstmsiiuyj, StartPercent, true);

            return true;
        }

        /// <summary>
        /// Действие отката действия
        /// </summary>
        public override void Undo()
        {
            try
            {
                // Dumps are restored in the order they were taken; a failing restore stops the
                // rest, since the try wraps the whole loop.
                foreach (RegistryUtilities.RegKeyDump keyDump in regDumpList)
                {
                    RegistryUtilities.RestoreKey(keyDump);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(StringRes.axbCYTGHfj + Name + StringRes.awQSA9TPZq + ex, ex);
            }
        }
    }
}
