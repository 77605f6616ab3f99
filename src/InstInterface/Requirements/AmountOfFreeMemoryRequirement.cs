/*
 * Checks that the drive holding the temporary folder has more free space, in megabytes, than
 * NeedFreeMemory, and sets the requirement flags and a warning text from the result.
 */
using System;
using System.IO;

namespace InstInterface.Requirements
{
    /// <summary>
    /// Class for requirement 'Amount Of Free Memory'
    /// </summary>
    public class AmountOfFreeMemoryRequirement : ProductRequirement
    {
        #region Private fields

        private int _NeedFreeMemory;
        #endregion

        #region Constructor

        public AmountOfFreeMemoryRequirement()
        {
            NeedFreeMemory = 0;
        }

        #endregion

        #region Public poperties

        /// <summary>
        /// PRequirement name.
        /// </summary>
        public override string Name
        {
            get { return "Amount Of Free Memory";}
        }

        /// <summary>
        /// Needed amount of free memory (MB)
        /// </summary>
        public int NeedFreeMemory
        {
            get { return _NeedFreeMemory; }
            set { _NeedFreeMemory = value; }
        }
        #endregion

        /// <summary>
        /// Define product requirement.
        /// </summary>
        public override void Define()
        {
            try
            {
                string tempDisk = Path.GetTempPath().Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries)[0];
                DriveInfo diskInfo = new DriveInfo(tempDisk);
                // Converts bytes to whole megabytes by integer division, so 1,572,864,000 bytes
                // give 1500.
                long availableFreeSpace = diskInfo.AvailableFreeSpace / 1024 / 1024;

                // The need must be strictly below the free space: 500 MB needed with exactly 500
                // MB free fails and breaks the process. The default need of 0 passes whenever at
                // least 1 MB is free.
                if (NeedFreeMemory < availableFreeSpace)
                {
                    isAvailable = true;
                    isWarning = false;
                    BreakProccess = false;
                }
                else
                {
                    isAvailable = false;
                    isWarning = true;
                    WarningText = String.Format("Недостаточно места на диске {0} для успешной установки продукта", tempDisk.ToUpper());
                    BreakProccess = true;
                }
            }
            catch (Exception e)
            {
                // An error leaves the flags as they were; only the log records it.
                Logger.Write("Error by define requirement " + Name + ": " + e, e);
            }
        }
    }
}
