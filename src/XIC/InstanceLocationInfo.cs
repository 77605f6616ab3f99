/*
 * Positions a popup menu so its bottom meets the top of the owner's screen bounds by subtracting
 * the menu parent's height from the owner's Y. Horizontal placement is left to the base class.
 */
using DevExpress.XtraBars.ViewInfo;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking2010.Views.WindowsUI;
using System.Drawing;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars;


namespace XIC
{
	public class InstanceLocationInfo : PopupMenuLocationInfo
	{

		protected Rectangle OwnerScreenBounds { get; private set; }
		protected DevExpress.XtraBars.Controls.PopupMenuBarControl SubControl { get; private set; }

		protected override int CalcY()
		{
			return OwnerScreenBounds.Y - SubControl.Parent.Height;
		}

	}
}
