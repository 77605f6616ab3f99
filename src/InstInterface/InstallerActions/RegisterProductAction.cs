/*
 * Writes the product's per-user registry entries under HKCU: a values key below a manufacturer
 * key, and an entry below a fixed uninstall key path. Do builds three names from the product's
 * name, locale and version: a full name, an install folder and a resource key name. It then
 * reports progress and removes any earlier entries named by the full name, both below the
 * manufacturer key and below the uninstall path. After that it writes fresh values; any exception
 * in the outer block is logged, reported as an install error and makes Do return false. Undo
 * rebuilds the same names and deletes both keys, logging failures instead of throwing.
 */
using InstInterface;
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace InstInterface.InstallerActions
{
    /// <summary>
    /// Действие регистрации продукта
    /// </summary>
    public class RegisterProductAction : InstallerAction
    {
        public RegisterProductAction()
        {
        }
        /// <summary>
        /// Имя события
        /// </summary>
        public override string Name
        {
            get
            {
                return StringRes.awlgJKJP2N;
            }
        }

        /// <summary>
        /// Действие действия
        /// </summary>
        public override bool Do()
        {
            try
            {
                string fullName = string.Format(StringRes.axiOZfnYLj, Product.ProductDescription.Name, Product.ProductDescription.Locale, Product.ProductDescription.Version);
                // The suffix is appended only when the install path does not already end with it,
                // so a path with or without it yields the same installDir.
                string installDir = string.Format(StringRes.axJFUwYLxm, new object[] { Processor.InstallPath.EndsWith(StringRes.ax3_0qpcb7) ? Processor.InstallPath : Processor.InstallPath + StringRes.ax3_0qpcb7, Product.ProductDescription.Locale, Product.ProductDescription.Name, Product.ProductDescription.Version });
                string milkResGuid = string.Format(StringRes.axJoH3J094, Product.ProductDescription.Locale, Product.ProductDescription.Name, Product.ProductDescription.Version);

                Processor.ReportProgress(StringRes.awS7VrWqJf, StartPercent, true);

                string[] keyNames;

                // If this key is missing, OpenSubKey returns null and GetSubKeyNames throws; the
                // outer catch then makes Do fail.
                using (RegistryKey appInt3Key = Registry.CurrentUser.OpenSubKey(StringRes.axaKNwLpy5))
                {
                    keyNames = appInt3Key.GetSubKeyNames();
                }

                List<string> keys = new List<string>(keyNames);

                string parentKeyPath = StringRes.ax_R70ijra + Product.ProductDescription.Manufacturer;

                // The manufacturer key is opened for writing when its name is listed, and created
                // otherwise; CreateSubKey also opens an existing key, so both branches give a
                // writable key.
                RegistryKey parentKey = keys.Contains(Product.ProductDescription.Manufacturer) ? Registry.CurrentUser.OpenSubKey(parentKeyPath, true) : Registry.CurrentUser.CreateSubKey(parentKeyPath);

                using (parentKey)
                {
                    // Removing an earlier entry is best effort: on a first install the subkey is
                    // absent, DeleteSubKeyTree throws, and the exception is only logged.
                    try
                    {
                        parentKey.DeleteSubKeyTree(fullName);

                    }
                    catch(Exception ex)
                    {
                        Logger.Write(string.Empty, ex);
                    }

                    try
                    {
                        // Also best effort: a missing uninstall path (null key) or a missing entry
                        // throws, which is logged and ignored.
                        using (RegistryKey regUninstallKey = Registry.CurrentUser.OpenSubKey(StringRes.awFNC1uHdw, true))
                        {
                            regUninstallKey.DeleteSubKey(fullName);
                        }
                    }                   
                    catch(Exception ex)
                    {
                        Logger.Write(string.Empty, ex);
                    }
                   

                    // CreateSubKey opens the resource key if it already exists, and SetValue then
                    // overwrites same-named values in place.
                    using (RegistryKey installInfo = parentKey.CreateSubKey(milkResGuid))
                    {
                        installInfo.SetValue(StringRes.az4an28f5y, Product.ProductDescription.TypeID);
                        installInfo.SetValue(StringRes.awGO3wA9wf, Product.ProductDescription.Version);
                        installInfo.SetValue(StringRes.ayUVoAzGQH, Product.ProductDescription.Locale);
                        // BuildDate is stored as the number from DateTime.ToBinary, so a reader
                        // must convert it back with DateTime.FromBinary.
                        installInfo.SetValue(StringRes.ayXUxzazUu, Product.ProductDescription.BuildDate.ToBinary());
                        installInfo.SetValue(StringRes.awe4NV1lIj, Product.ProductDescription.BuildId);
                        installInfo.SetValue(StringRes.axJO5vkblI, installDir);

                        // SaleId is written only when it has non-whitespace content; otherwise no
                        // value of that name is set.
                        if (!string.IsNullOrWhiteSpace(Product.SaleId))
                        {
                            installInfo.SetValue(StringRes.awlRSc9uGV, Product.SaleId);
                        }
                    }
                }
                 
                // The subkey names of this read-only key decide whether the uninstall path is
                // opened for writing or created.
                using (RegistryKey win32appsKey = Registry.CurrentUser.OpenSubKey(StringRes.axlAyiP0wF))
                {
                     keys = new List<string>(win32appsKey.GetSubKeyNames());

                    string uninstallKeyName = StringRes.UninstallKeyName;

                    RegistryKey uninstallKey = keys.Contains(uninstallKeyName) ? Registry.CurrentUser.OpenSubKey(StringRes.awFNC1uHdw, true) : Registry.CurrentUser.CreateSubKey(StringRes.awFNC1uHdw);

                    using (uninstallKey)
                    {
                        keys = new List<string>(uninstallKey.GetSubKeyNames());

                        // The product's uninstall entry is opened for writing if it exists and
                        // created otherwise. The first three values are always written; the ones
                        // that follow are written only when their source is set.
                        RegistryKey productUninstallKey = keys.Contains(fullName) ? uninstallKey.OpenSubKey(fullName, true) : uninstallKey.CreateSubKey(fullName);

                        using (productUninstallKey)
                        {
                            productUninstallKey.SetValue(StringRes.ay4ePlzpW6, fullName);
                            productUninstallKey.SetValue(StringRes.awqfteCuff, installDir);
                            productUninstallKey.SetValue(StringRes.axEtaGS_fV, installDir + StringRes.axQnVULuVP);

                            if (!string.IsNullOrEmpty(fullName))
                            {
                                productUninstallKey.SetValue(StringRes.axA0uOUdhy, Product.ProductDescription.Version);
                            }

                            if (!string.IsNullOrEmpty(Product.ProductDescription.Manufacturer))
                            {
                                productUninstallKey.SetValue(StringRes.axHM4h0gqS, Product.ProductDescription.Manufacturer);
                            }

                            // Any non-null icon name is written, so an empty name stores
                            // installDir alone.
                            if (Product.ProductDescription.UninstallIconName != null)
                            {
                                productUninstallKey.SetValue(StringRes.avhkfYjAov, installDir + Product.ProductDescription.UninstallIconName);
                            }

                            if (!string.IsNullOrEmpty(Product.ProductDescription.HelpLink))
                            {
                                productUninstallKey.SetValue(StringRes.ajLyIsSQ, Product.ProductDescription.HelpLink);
                            }

                            if (!string.IsNullOrEmpty(Product.ProductDescription.URLInfoAbout))
                            {
                                productUninstallKey.SetValue(StringRes.axqPUA8CpB, Product.ProductDescription.URLInfoAbout);
                            }

                            if (!string.IsNullOrEmpty(Product.ProductDescription.URLUpdateInfo))
                            {
                                productUninstallKey.SetValue(StringRes.axeQF8iCD_, Product.ProductDescription.URLUpdateInfo);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Keys written before the failing step stay in place; only the log and the error
                // report record the failure.
                Logger.Write(StringRes.axbCYTGHfj + Name + StringRes.awQSA9TPZq + ex, ex);
                Processor.InstallProcessError(StringRes.awhCXikaZZ, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Действие отката действия
        /// </summary>
        public override void Undo()
        {
            try
            {
                // Undo builds fullName with the same format as Do, so it removes the key Do created.
                string fullName = string.Format(StringRes.axiOZfnYLj, Product.ProductDescription.Name, Product.ProductDescription.Locale, Product.ProductDescription.Version);
                // The resource key name and manufacturer path use the same formats and inputs as
                // Do.
                string milkResGuid = string.Format(StringRes.axJoH3J094, Product.ProductDescription.Locale, Product.ProductDescription.Name, Product.ProductDescription.Version);                
                string parentKeyPath = StringRes.ax_R70ijra + Product.ProductDescription.Manufacturer;

                // If the manufacturer key is missing, OpenSubKey returns null and the delete
                // throws; the catch then logs it, so the uninstall entry below is not removed
                // either.
                using (RegistryKey parentKey = Registry.CurrentUser.OpenSubKey(parentKeyPath, true))
                {
                    parentKey.DeleteSubKeyTree(milkResGuid);
                }

                using (RegistryKey uninstallKey = Registry.CurrentUser.OpenSubKey(StringRes.awFNC1uHdw, true))
                {
                    // DeleteSubKey throws when the entry is missing or still has subkeys.
                    uninstallKey.DeleteSubKey(fullName);
                }
            }

            catch(Exception ex)
            {
                Logger.Write(StringRes.axbCYTGHfj + Name + StringRes.awQSA9TPZq + ex, ex);
            }

            // Progress is reported even when the removal above failed.
            Processor.ReportProgress(StringRes.axpodgiDvC, StartPercent, true);
        }
    }
}
