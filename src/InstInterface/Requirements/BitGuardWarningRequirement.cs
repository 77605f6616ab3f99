/*
 * Looks for a running process whose main window has one exact title. If one is found, it sets a
 * warning and its text; a scan that succeeds marks the requirement available, and BreakProccess is
 * never set here.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace InstInterface.Requirements
{
    /// <summary>
    /// Class for requirement 'BitGuard Warning'
    /// </summary>
    public class BitGuardWarningRequirement : ProductRequirement
    {
        #region Constructor

        public BitGuardWarningRequirement()
        {

        }
        #endregion

        #region Public poperties
        /// <summary>
        /// Requirement name.
        /// </summary>
        public override string Name
        {
            get { return "Warning BitGuard"; }
        }
        #endregion

        /// <summary>
        /// Define product requirement.
        /// </summary>
        public override void Define()
        {
            try
            {
                // The title match is exact and case-sensitive. When no process matches, isWarning
                // and WarningText are left unchanged.
                if (Process.GetProcesses().ToList().Find(x => x.MainWindowTitle.Equals("BitGuard Security System")) != null)
                {
                    isWarning = true;
                    WarningText = "Для успешной установки программного обеспечения необходимо закрыть или отключить программу BitGuard Security System";
                }
                isAvailable = true;
                Logger.Write("Requirement " + Name + " = " + isAvailable.ToString());
            }
            catch (Exception e)
            {
                // A failed scan sets a warning text but leaves isWarning and isAvailable as they
                // were.
                WarningText = "Возможны проблемы при установке продуктов TelteLix. Пожалуйста, отключите антивирус при работе с установщиком";
                Logger.Write("Error by define requirement " + Name + ": " + e, e);
            }
        }
    }
}
