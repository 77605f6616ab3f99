/*
 * Checks that the running Windows is at least a chosen release and service pack. Each enum value
 * maps to a minimum "major.minor.build" string and to a display name. Define builds a
 * System.Version from the chosen release, with ServicePack as the revision, and compares it with
 * the OS version. It stores the result in the inherited isAvailable field and sets a warning on
 * failure. Name and WarningText both take the release name from the nesting table and add " SP<n>"
 * only when ServicePack is above zero.
 */
using System.Collections.Generic;

namespace InstInterface.Requirements
{
    public class MinOSVersionRequirement : ProductRequirement
    {
        /// <summary>
        /// Every member needs an entry in both dictionaries. Name and Define look each one up by
        /// key and would throw KeyNotFoundException for a value with no entry.
        /// </summary>
        public enum OSNamesEnum
        {
            Windows2000,
            WindowsXP,
            Windows2003,
            WindowsVista,
            Windows2008,
            Windows7OrWindows2008R2,
            Windows8
        }

        #region Private fields

        private OSNamesEnum version;
        private int servicePack;
        /// <summary>
        /// Holds the minimum version string for each release. Define splits it on dots and parses
        /// the first three parts, so each entry must have three numeric parts. Windows2008 uses the
        /// same string as WindowsVista, so those two give the same result.
        /// </summary>
        private readonly Dictionary<OSNamesEnum, string> versions = new Dictionary<OSNamesEnum, string>();
        /// <summary>
        /// Holds the display name for each release, used in both Name and WarningText.
        /// </summary>
        private readonly Dictionary<OSNamesEnum, string> nesting = new Dictionary<OSNamesEnum, string>();

        #endregion

        public MinOSVersionRequirement()
        {
            versions.Add(OSNamesEnum.Windows2000, "5.0.2195");
            versions.Add(OSNamesEnum.WindowsXP, "5.1.2600");
            versions.Add(OSNamesEnum.Windows2003, "5.2.3790");
            versions.Add(OSNamesEnum.WindowsVista, "6.0.6000");
            versions.Add(OSNamesEnum.Windows2008, "6.0.6000");
            versions.Add(OSNamesEnum.Windows7OrWindows2008R2, "6.1.7600");
            versions.Add(OSNamesEnum.Windows8, "6.2.9200");

            nesting.Add(OSNamesEnum.Windows2000, "Windows 2000");
            nesting.Add(OSNamesEnum.WindowsXP, "Windows XP");
            nesting.Add(OSNamesEnum.Windows2003, "Windows 2003");
            nesting.Add(OSNamesEnum.WindowsVista, "Windows Vista");
            nesting.Add(OSNamesEnum.Windows2008, "Windows 2008");
            nesting.Add(OSNamesEnum.Windows7OrWindows2008R2, "Windows 7");
            nesting.Add(OSNamesEnum.Windows8, "Windows 8");
        }

        public OSNamesEnum Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// A value of 0 requires no service pack: the revision stays 0 and the " SP" suffix is left
        /// out of the texts.
        /// </summary>
        public int ServicePack
        {
            get { return servicePack; }
            set { servicePack = value; }
        }

        public override string Name
        {
            get { return "Minimal OS version '" + nesting[Version] + (ServicePack > 0 ? " SP" + ServicePack.ToString() : string.Empty) + "'"; }
        }

        public override void Define()
        {
            try
            {
                var parts = versions[Version].Split('.');
                // The service pack becomes the fourth (revision) part as the OS gives it, with the
                // major number in the high 16 bits, e.g. WindowsXP with ServicePack 2 gives
                // 5.1.2600.131072. Version.CompareTo compares major, minor, build and then revision.
                var job = new System.Version(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), ServicePack << 16);
                // The check passes when the OS version is equal to or newer than the minimum. For
                // example, a required 6.1.7600.0 against a running 6.2.9200.0 is decided on minor
                // 2 > 1, so the requirement is available.
                this.isAvailable = System.Environment.OSVersion.Version.CompareTo(job) >= 0;

                Logger.Write("Requirement '" + Name + "' isAvailable: " + isAvailable.ToString());

                if (!isAvailable)
                {
                    this.WarningText = "OS version '" + nesting[Version] + (ServicePack > 0 ? " SP" + ServicePack.ToString() : string.Empty) + "' or newer required";
                }
            }
            catch (System.Exception ex)
            {
                // A failure such as an unparsable part leaves isAvailable as it was, which is
                // false unless set earlier. It only records the warning and logs the exception.
                WarningText = "Can't determine OS version due to the error";
                Logger.Write("Requirement '" + Name + "' isAvailable: " + ex.ToString(), ex);
            }
        }
    }
}
