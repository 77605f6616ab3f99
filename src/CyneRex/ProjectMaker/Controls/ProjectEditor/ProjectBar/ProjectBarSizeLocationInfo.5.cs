/*
 * Places a popup directly above its owner and right-aligned to it.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.ViewInfo;

namespace CyneRex.ProjectMaker.Controls.ProjectEditor.ProjectBar
{
    public class ProjectBarSizeLocationInfo : PopupMenuLocationInfo
    {
        protected override int CalcY()
        {
            return this.OwnerScreenBounds.Y - this.SubControl.Parent.Height;
        }

        protected override int CalcX()
        {
            // With an owner right edge of 800 and a width of 200, X is 600, so both right edges
            // line up.
            return this.OwnerScreenBounds.Right - this.SubControl.Parent.Width;
        }

        protected Rectangle OwnerScreenBounds { get; private set; }

        protected PopupMenuBarControl SubControl { get; private set; }
    }
}
