/*
 * Places a popup so its parent sits just above the owner, with right edges aligned.
 */
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.ViewInfo;

namespace CyneRex.ProjectMaker.Controls.ProjectEditor.ProjectBar
{
    public class ProjectBarSizeLocationInfo : PopupMenuLocationInfo
    {
        #region Properties
        protected System.Drawing.Rectangle OwnerScreenBounds { get; private set; }
        protected PopupMenuBarControl SubControl { get; private set; }
        #endregion

        #region Methods
        protected override int CalcY()
        {
            // Example: owner top 500 and parent height 120 give Y 380, so the parent's bottom
            // lands on the owner's top.
            return OwnerScreenBounds.Y - SubControl.Parent.Height;
        }

        protected override int CalcX()
        {
            return OwnerScreenBounds.Right - SubControl.Parent.Width;
        }
        #endregion
    }
}
