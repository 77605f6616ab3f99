/*
 * Places a popup menu above its owner and right-aligned with it, so the popup's bottom meets the
 * owner's top and their right edges line up.
 */
using System.Windows.Forms;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.ViewInfo;
using System.Drawing;

namespace CyneRex.ProjectMaker.Controls.ProjectEditor.ProjectBar
{
    public class ProjectBarSizeLocationInfo:PopupMenuLocationInfo
    {
        protected Rectangle OwnerScreenBounds { get; private set; }
        protected PopupMenuBarControl SubControl { get; private set; }
        protected override int CalcY()
        {
            return OwnerScreenBounds.Y - SubControl.Parent.Height;
        }

        /// <summary>
        /// X is not clamped to the screen; owner right 200 and popup width 300 give X of -100.
        /// </summary>
        protected override int CalcX()
        {
            return OwnerScreenBounds.Right - SubControl.Parent.Width;
        }
    }
}
