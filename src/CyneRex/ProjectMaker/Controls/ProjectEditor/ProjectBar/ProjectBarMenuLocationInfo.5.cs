/*
 * Positions a popup menu directly above its owner, clamped horizontally to the working area of the
 * screen that holds the owner's top-left corner.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.ViewInfo;

namespace CyneRex.ProjectMaker.Controls.ProjectEditor.ProjectBar
{
	public class ProjectBarMenuLocationInfo : PopupMenuLocationInfo
	{
		protected Rectangle OwnerScreenBounds {get; private set; }
		protected PopupMenuBarControl SubControl { get; private set; }

		#region Overrides of PopupMenuLocationInfo

		protected override int CalcY()
		{
			// An owner top of 500 and a popup height of 200 give 300, so the menu's bottom meets
			// the owner's top.
			return OwnerScreenBounds.Y - SubControl.Parent.Height;
		}

		protected override int CalcX()
		{
			int x = OwnerScreenBounds.X;
			Rectangle screen = Screen.GetWorkingArea(OwnerScreenBounds.Location);
			if (x < screen.X)
				return screen.X;

			if (x + SubControl.Parent.Width <= screen.Right)
				return x;

			return screen.Right - SubControl.Parent.Width;
		}

		#endregion
	}
}
