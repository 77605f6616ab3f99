/*
 * Places a popup menu above the owner, with the menu's right edge on the owner's right edge, by
 * subtracting the menu parent's height and width from the owner's screen bounds.
 */
using CyneRex.ProjectMaker.Controls.ProjectEditor.ProjectBar;


using DevExpress.XtraBars.ViewInfo;
using System.Windows.Forms;
using System.Drawing;


namespace CyneRex.ProjectMaker.Controls.ProjectEditor.ProjectBar
{
	public class ProjectBarSizeLocationInfo : PopupMenuLocationInfo
	{

		protected Rectangle OwnerScreenBounds { get; private set; }
		protected DevExpress.XtraBars.Controls.PopupMenuBarControl SubControl { get; private set; }

		protected override int CalcY()
		{
			// For example, an owner top of 500 and a menu height of 120 give Y 380, just above the
			// owner.
			return OwnerScreenBounds.Y - SubControl.Parent.Height;
		}

		protected override int CalcX()
		{
			return OwnerScreenBounds.Right - SubControl.Parent.Width;
		}
	}
}
