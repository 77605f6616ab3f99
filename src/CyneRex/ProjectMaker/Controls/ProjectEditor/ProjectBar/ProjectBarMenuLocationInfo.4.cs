/*
 * Places a popup menu directly above its owner's screen bounds, with its left edge at the owner's
 * left but kept inside the working area of the screen that holds the owner's top-left corner.
 */
using DevExpress.XtraBars.Controls;
using DevExpress.XtraEditors.Popup;
using System.Drawing;
using System.Windows.Forms;

namespace CyneRex.ProjectMaker.Controls.ProjectEditor.ProjectBar
{
    public class ProjectBarMenuLocationInfo : DevExpress.XtraBars.ViewInfo.PopupMenuLocationInfo
    {
        protected Rectangle OwnerScreenBounds { get; private set; }
        protected PopupMenuBarControl SubControl { get; private set; }
        /// <summary>
        /// The owner's top minus the popup's height puts the popup's bottom edge on the owner's top
        /// edge.
        /// </summary>
        protected override int CalcY()
        {
            return OwnerScreenBounds.Y - SubControl.Parent.Height;
        }

        protected override int CalcX()
        {
            int left=OwnerScreenBounds.X;
            Rectangle workingArea = Screen.GetWorkingArea(OwnerScreenBounds.Location);
            // Example: working area 0 to 1920, left 1800, popup width 300 gives 2100 past 1920, so
            // X becomes 1620; a left below 0 snaps to 0.
            if (left>=workingArea.X)
            {
                if (left+SubControl.Parent.Width>workingArea.Right)
                {
                    return workingArea.Right - SubControl.Parent.Width;
                }
            }
            else
                return workingArea.X;
            return left;
        }
    }
}
