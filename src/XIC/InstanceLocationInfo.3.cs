/*
 * Places a DevExpress popup menu vertically so its container sits directly above the owner's
 * screen bounds; only the Y calculation is overridden.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.ViewInfo;
using DevExpress.XtraBars.Controls;
using System.Runtime.CompilerServices;
namespace XIC
{
	public class InstanceLocationInfo : PopupMenuLocationInfo
	{
		private Rectangle ownerScreenBounds;
		private PopupMenuBarControl subControl;
		protected Rectangle OwnerScreenBounds
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ownerScreenBounds;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				ownerScreenBounds = value;
			}
		}
		protected PopupMenuBarControl SubControl
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return subControl;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				subControl = value;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override int CalcY()
		{
			// Needs SubControl and its Parent to be set. For example, an owner top of 500 and a
			// parent height of 120 give Y = 380, so the parent's bottom meets the owner's top.
			return OwnerScreenBounds.Y - ((Control)SubControl).Parent.Height;
		}
	}
}
