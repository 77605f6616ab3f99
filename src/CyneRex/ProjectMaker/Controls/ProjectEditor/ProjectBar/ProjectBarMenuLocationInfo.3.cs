/*
 * Places a popup so that it sits directly above its owner and stays within the horizontal bounds
 * of the screen's working area. X follows the owner's left edge and is shifted left only when the
 * popup would run past the right edge.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.ViewInfo;

namespace CyneRex.ProjectMaker.Controls.ProjectEditor.ProjectBar
{
    public class ProjectBarMenuLocationInfo : PopupMenuLocationInfo
    {
        protected override int CalcY()
        {
            // Subtracting the height of SubControl's parent from the owner's top puts the popup's
            // bottom edge on the owner's top edge.
            return OwnerScreenBounds.Y - this.SubControl.Parent.Height;
        }

        protected override int CalcX()
        {
            Rectangle screen = OwnerScreenBounds;
            int result = screen.X;
            Rectangle workingArea = Screen.GetWorkingArea(screen.Location);

            if (result < workingArea.X)
            {
                return workingArea.X;
            }

            if (result + this.SubControl.Parent.Width <= workingArea.Right)
            {
                return result;
            }

            // With a working area right of 1920, a width of 300 and an owner X of 1700, 2000
            // exceeds 1920, so X becomes 1620.
            return workingArea.Right - this.SubControl.Parent.Width;
        }

        protected Rectangle OwnerScreenBounds { get; private set; }

        protected PopupMenuBarControl SubControl { get; private set; }
    }
}
