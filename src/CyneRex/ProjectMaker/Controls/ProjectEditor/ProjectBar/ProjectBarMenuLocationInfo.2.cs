using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.ViewInfo;

namespace CyneRex.ProjectMaker.Controls.ProjectEditor.ProjectBar
{
    /// <summary>
    /// Places the popup menu above its owner and shifts it sideways so it stays within the working
    /// area of the owner's screen.
    /// </summary>
    public class ProjectBarMenuLocationInfo : PopupMenuLocationInfo
    {
        protected Rectangle OwnerScreenBounds { get; private set; }

        protected PopupMenuBarControl SubControl { get; private set; }

        protected override int CalcY()
        {
            // The menu's bottom edge meets the owner's top edge, so the menu opens upward.
            return OwnerScreenBounds.Y - SubControl.Parent.Height;
        }

        protected override int CalcX()
        {
            Rectangle workingArea = Rectangle.Empty;
            Rectangle screenBounds = OwnerScreenBounds;

            workingArea = Screen.GetWorkingArea(screenBounds.Location);

            int x = screenBounds.X;
            if (x < workingArea.X)
                return workingArea.X;

            // This check runs after the left one, so a menu wider than the working area ends up
            // flush with its right edge. Example: area 0..1920, width 300, owner X 1800 gives
            // 1620.
            if ((x + SubControl.Parent.Width) > workingArea.Right)
                return workingArea.Right - SubControl.Parent.Width;

            return x;
        }
    }

}
