/*
 * Blocks installation on Windows versions whose major version number is 5. When that check fails,
 * Define sets a warning that quotes MinVersion and stops the process. Otherwise it clears the
 * warning and stop flags.
 */
using System.Text;

namespace InstInterface.Requirements
{
    public class WindowsXPRequirement : ProductRequirement
    {
        private string minVersion;
        
        public WindowsXPRequirement() { }

        public override string Name
        {
            get { return "Windows XP SP1 or newer"; }
        }

        public string MinVersion
        {
            get { return minVersion; }
            set { minVersion = value; }
        }

        public override void Define()
        {
            // The test looks only at the major version number, so minor version and service pack
            // play no part. MinVersion is used only in the message text.
            if (System.Environment.OSVersion.Version.Major == 5)
            {
                var sb = new StringBuilder("Windows XP SP1 or newer required but can't be found.");
                sb.AppendLine();
                sb.Append(string.Format("The minimum supported version is {0}", MinVersion));

                isAvailable = false;
                isWarning = true;
                WarningText = sb.ToString();
                BreakProccess = true;

                Logger.Write("Requirement '" + Name + "' isAvailable: " + isAvailable.ToString());
            }
            else
            {
                isAvailable = true;
                isWarning = false;
                BreakProccess = false;

                Logger.Write("Requirement '" + Name + "' isAvailable: " + isAvailable.ToString());
            }
        }
    }
}
