/*
 * Holds the settings for silent installation in static fields and makes the decisions that depend
 * on them. ValidateParams should run first: it clears a login or password given alone, drops a
 * malformed SaleID, and resets everything when silent mode is off. GetUpdatedProduct then picks
 * which installed product, if any, to update and which page comes next. CheckSaleID filters
 * candidates by a sale id stored in the registry. ExitWithError reports a problem and either
 * returns after a message box or ends the process.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace InstInterface
{
    public static class SilentInstallerService
    {
        private static bool isSilentMode = false;

        public const string LICENSE_AGREEMENT_LINK = "https://cynerex.example/terms-of-service/";

        private static SilentInstallationType silentInstallationType = SilentInstallationType.Default;
        private static string inputLogin = string.Empty;
        private static string inputPassword = string.Empty;
        private static string inputInstallPath = string.Empty;
        private static string updatingVersion = string.Empty;
        private static string saleID = string.Empty;
        private static bool waitUserAction = false;
        private static bool acceptLicence = false;
        private static bool activateHardware = true;
        private static bool hiddenWindow = false;
        private static bool hasError = false;
        
        /// <summary>
        /// A valid sale id is five groups of five hex digits joined by hyphens, with word
        /// boundaries at both ends.
        /// </summary>
        private static readonly Regex saleIdPattern = new Regex(@"\b[0-9a-fA-F]{5}[-][0-9a-fA-F]{5}[-][0-9a-fA-F]{5}[-][0-9a-fA-F]{5}[-][0-9a-fA-F]{5}\b", RegexOptions.Compiled);

        public static bool IsSilentMode
        {
            // Once an error has been reported, this reads false for every later caller, even
            // though isSilentMode itself stays set.
            get { return isSilentMode && !hasError; }
            set { isSilentMode = value; }
        }

        public static SilentInstallationType SilentInstallationType
        {
            get { return silentInstallationType; }
            set { silentInstallationType = value; }
        }

        public static string InputLogin
        {
            get { return inputLogin; }
            set { inputLogin = value; }
        }

        public static string InputPassword
        {
            get { return inputPassword; }
            set { inputPassword = value; }
        }

        public static string InputInstallPath
        {
            get { return inputInstallPath; }
            set { inputInstallPath = value; }
        }

        public static string UpdatingVersion
        {
            get { return updatingVersion; }
            set { updatingVersion = value; }
        }

        public static string SaleID
        {
            get { return saleID; }
            set { saleID = value; }
        }

        public static bool WaitUserAction
        {
            get { return waitUserAction; }
            set { waitUserAction = value; }
        }

        public static bool AcceptLicense
        {
            get { return acceptLicence; }
            set { acceptLicence = value; }
        }

        public static bool ActivateHardware
        {
            get { return activateHardware; }
            set { activateHardware = value; }
        }

        public static bool IsHiddenWindow
        {
            get { return hiddenWindow; }
            set { hiddenWindow = value; }
        }

        public static bool HasError
        {
            get { return hasError; }
            set { hasError = value; }
        }
        
        /// <summary>
        /// Returns the product to update, or null when installing fresh or after an error. The
        /// result is always paired with updateStatus and nextPageName. When an error is reported
        /// and the process keeps running, the outputs stay Unknown and Empty.
        /// </summary>
        public static ProductDescription GetUpdatedProduct(List<ProductDescription> otherProducts, Version instProdVersion, out ProductInstructionStatusEnum updateStatus, out PageName nextPageName)
        {
            ProductDescription resultProduct = null;
            updateStatus = ProductInstructionStatusEnum.Unknown;
            nextPageName = PageName.Empty;

            switch (SilentInstallationType)
            {
                case SilentInstallationType.Default:
                    Logger.Write("Silent installation, type: SilentInstallationType.Default");

                    List<ProductDescription> filteredList = new List<ProductDescription>();

                    foreach (var item in otherProducts)
                    {
                        if (CheckSaleID(item))
                        {
                            filteredList.Add(item);
                        }
                    }

                    // With zero or one matching product, the choice falls through to UpdateOldest.
                    // There, zero matches means a fresh install and one match means updating that
                    // product.
                    if (filteredList.Count <= 1)
                    {
                        goto case SilentInstallationType.UpdateOldest;
                    }

                    // If there are 2 or more products installed we can't determine what to do
                    ExitWithError("Description of error: Waiting for input parameter of " + nameof(SilentInstallationType));                    
                    break;
                case SilentInstallationType.UpdateOldest:
                    Logger.Write("Silent installation, type: SilentInstallationType.UpdateOldest");

                    // Update oldest if any or install on default path
                    foreach (var item in otherProducts.OrderBy(v => new Version(v.Version)))
                    {
                        if (!CheckSaleID(item))
                        {
                            Logger.Write("Silent installation, version " + item.Version + " will be skipped (SaleID mismatch)");
                            continue;
                        }

                        Logger.Write("Silent installation, mode setted to ver: " + item.Version);

                        updateStatus = ProductInstructionStatusEnum.Update;
                        resultProduct = item;
                        nextPageName = PageName.LoginPage;

                        break;
                    }

                    if (resultProduct == null)
                    {
                        Logger.Write("Silent installation, mode setted to PageName.InstallPath");
                        // Update not needed
                        updateStatus = ProductInstructionStatusEnum.Install;
                        nextPageName = PageName.InstallPathPage;
                    }
                    break;
                case SilentInstallationType.InstallStandAlone:
                    Logger.Write("Silent installation, type: SilentInstallationType.InstallStandAlone");

                    // Never update
                    updateStatus = ProductInstructionStatusEnum.Install;
                    nextPageName = PageName.InstallPathPage;
                    break;
                case SilentInstallationType.UpdateByVersion:
                    Logger.Write("Silent installation, type: SilentInstallationType.UpdateByVersion");

                    // If version to update exists, update or reinstall otherwise error
                    resultProduct = otherProducts.Where(p => p.Version == UpdatingVersion).FirstOrDefault();
                    if (resultProduct == null)
                    {
                        ExitWithError("Description of error: Version " + UpdatingVersion + " is not installed. Can't update");
                    }
                    else
                    {
                        // An installer newer than the installed version gives Update; an equal or
                        // older one gives Reinstall. For example, installer 2.1 over "2.0"
                        // updates, while 2.0 over "2.0" reinstalls.
                        if (instProdVersion > new Version(resultProduct.Version))
                        {                            
                            Logger.Write("Silent installation, mode setted to register or update");
                            Logger.Write("Silent installation, mode setted to ver: " + resultProduct.Version);
                            updateStatus = ProductInstructionStatusEnum.Update;
                        }
                        else
                        {
                            Logger.Write("Silent installation, mode setted to unregister or reinstall");
                            Logger.Write("Silent installation, mode setted to ver: " + resultProduct.Version);
                            updateStatus = ProductInstructionStatusEnum.Reinstall;
                        }

                        nextPageName = PageName.LoginPage;
                    }
                    break;
                default:
                    ExitWithError("Description of error: Unknown type of installation");
                    break;
            }

            return resultProduct;
        }

        public static void ValidateParams()
        {
            if (IsSilentMode)
            {
                // When only one of login and password is given, both are cleared, so later steps
                // see either a full pair or none.
                if ((!string.IsNullOrEmpty(InputLogin) && string.IsNullOrEmpty(InputPassword))
                    || (string.IsNullOrEmpty(InputLogin) && !string.IsNullOrEmpty(InputPassword)))
                {
                    InputLogin = string.Empty;
                    InputPassword = string.Empty;

                    Logger.WriteE("Input login and password will be ignored because one of them has an empty value");
                }

                // A hidden window cannot wait for the user, so waiting is switched off and errors
                // then end the process instead of showing a message box.
                if (IsHiddenWindow && WaitUserAction)
                {
                    Logger.WriteE("Hidden window will be displayed because not possible to continue installation in hidden window");
                    WaitUserAction = false;
                }

                switch (SilentInstallationType)
                {
                    case SilentInstallationType.UpdateByVersion:
                        if (!Version.TryParse(UpdatingVersion, out _))
                        {
                            // Passing true forces the process to exit even when WaitUserAction is
                            // set.
                            ExitWithError("Description of error: Can't update product by empty or invalid version input, please input correct version", true);
                        }
                        break;
                }

                if (!string.IsNullOrEmpty(SaleID))
                {
                    if (!saleIdPattern.IsMatch(SaleID))
                    {
                        Logger.WriteE("Sale ID ignored, it doesn't match the pattern: " + SaleID);
                        SaleID = string.Empty;
                    }
                }
            }
            else
            {
                // Outside silent mode the silent settings go back to their defaults.
                // UpdatingVersion, AcceptLicense and ActivateHardware are left unchanged.
                SilentInstallationType = SilentInstallationType.Default;
                WaitUserAction = false;
                IsHiddenWindow = false;
                HasError = false;

                InputLogin = string.Empty;
                InputPassword = string.Empty;
                InputInstallPath = string.Empty;
                SaleID = string.Empty;
            }
        }

        /// <summary>
        /// With no SaleID every product matches. Otherwise the value is read from a per-user
        /// registry key built from a fixed vendor path plus the product's locale, name and version.
        /// A missing key or a missing "sale_id" value gives null, which never equals a non-empty
        /// SaleID.
        /// </summary>
        public static bool CheckSaleID(ProductDescription exProduct)
        {
            if (string.IsNullOrEmpty(SaleID))
            {
                return true;
            }

            var path = new string[] { @"Software", "Elrivik", exProduct.Locale, exProduct.Name, exProduct.Version };

            return Registry.CurrentUser.OpenSubKey(string.Join(@"\", path))?.GetValue("sale_id")?.ToString() == SaleID;
        }
        
        /// <summary>
        /// Always sets HasError, which turns IsSilentMode off. The method returns to the caller
        /// only in the interactive, non-fatal case. In every other case it writes the message to
        /// the console and exits with code -1.
        /// </summary>
        public static void ExitWithError(string error, bool fatal = false)
        {
            HasError = true;
            string msg = "Silent installation ERROR: " + error;
            Logger.WriteE(msg);

            if (WaitUserAction && !fatal)
            {
                MessageBox.Show(error, "Silent installation error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                Console.Write(msg);
                Environment.Exit(-1);
            }
        }
    }
}
