/*
 * Checks that a named process is not running. Define scans the current process list and records
 * the result in isAvailable. It sets a warning naming the process when a match is found, and a
 * different warning when the list cannot be read.
 */
using System.Diagnostics;
using System.Linq;
using System;

namespace InstInterface.Requirements
{
    public class RunningProcessRequirement : ProductRequirement
    {
        private string processName;

        public RunningProcessRequirement() { }

        public string ProcessName
        {
            get { return processName; }
            set { processName = value; }
        }

        public override string Name
        {
            get { return string.Format("Running process '{0}'", ProcessName); }
        }

        public override void Define()
        {
            try
            {
                // The requirement is met only when no running process has this name, compared
                // ignoring case. Process names come without the ".exe" extension, so ProcessName
                // must be given without it to match. Processes with an empty name are skipped.
                isAvailable = Process.GetProcesses().All(p => string.IsNullOrEmpty(p.ProcessName) || !string.Equals(p.ProcessName, ProcessName, StringComparison.InvariantCultureIgnoreCase));

                Logger.Write("Requirement '" + Name + "' isAvailable: " + isAvailable.ToString());

                if (!isAvailable)
                {
                    WarningText = "Process still executing: " + ProcessName;
                }
            }
            catch(System.Exception ex)
            {
                WarningText = "Can't determine processes list due to the error " + ProcessName;
                Logger.Write("Requirement '" + Name + "' isAvailable: " + ex.ToString(), ex);
            }
        }
    }
}
