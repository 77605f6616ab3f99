/*
 * Places a popup menu above its owner with the right edges aligned: the popup's parent height is
 * taken off the owner's top, and its width off the owner's right.
 */
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.ViewInfo;

namespace CyneRex.ProjectMaker.Controls.ProjectEditor.ProjectBar
{
    public class ProjectBarSizeLocationInfo : PopupMenuLocationInfo
    {
        protected Rectangle OwnerScreenBounds { get; private set; }

        protected PopupMenuBarControl SubControl { get; private set; }

        protected override int CalcY()
        {
            // For example, an owner top of 500 and a parent height of 120 give a Y of 380.
            return OwnerScreenBounds.Y - SubControl.Parent.Height;
        }

        protected override int CalcX()
        {
            return OwnerScreenBounds.Right - SubControl.Parent.Width;
        }
    }
}
