/*
 * Positions a DevExpress popup menu vertically, above the owner's screen bounds.
 */
using DevExpress.XtraBars.ViewInfo;
using System.Drawing;
using DevExpress.XtraBars.Controls;
using DevExpress.Utils;
using System.Windows.Forms;

namespace XIC
{
    public class InstanceLocationInfo : PopupMenuLocationInfo
    {
        protected Rectangle OwnerScreenBounds { get; private set; }
        protected PopupMenuBarControl SubControl { get; private set; }

        protected override int CalcY()
        {
            // Example: with the owner top at 500 and a parent height of 120, Y is 380.
            return OwnerScreenBounds.Y - SubControl.Parent.Height;
        }
    }
}
