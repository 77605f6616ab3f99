/*
 * Checks that WMI answers a simple query. Define sends a query for the OS caption, and any
 * exception while building or running it marks the requirement unavailable and sets a warning.
 */
using System.Management;
using System;

namespace InstInterface.Requirements
{
    public class WMIRequirement : ProductRequirement
    {
        public WMIRequirement() { }

        public override string Name
        {
            get { return "WMI Service or WMI Service Provider"; }
        }

        public override void Define()
        {
            // The string is appended to "SELECT ", giving "SELECT Caption FROM
            // Win32_OperatingSystem".
            isAvailable = CheckException("Caption FROM Win32_OperatingSystem");

            if (!isAvailable)
            {
                WarningText = "Can't determine OS version due to the WMI Service, that may be disabled or WMI Service Provider may be damaged or missed";
            }
        }

        private bool CheckException(string wmiRequest)
        {
            try
            {
                var os = new ManagementObjectSearcher("SELECT " + wmiRequest);
                // The query result is thrown away. Only whether building or running the query
                // throws decides the outcome.
                os.Get().ToString();
            }
            catch (Exception ex)
            {
                WarningText = "Can't determine OS version due to the WMI Service, that may be disabled or WMI Service Provider may be damaged or missed";
                Logger.Write("Requirement '" + Name + "' isAvailable: " + ex.ToString(), ex);
                return false;
            }

            return true;
        }
    }
}
