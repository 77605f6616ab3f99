/*
 * Only the vertical popup position is overridden: the popup's parent bottom meets the owner's top.
 * X stays the base calculation.
 */
using DevExpress.XtraBars.ViewInfo;
using DevExpress.XtraBars.Controls;
using System.Drawing;

namespace XIC
{
    public class InstanceLocationInfo : PopupMenuLocationInfo
    {
        protected Rectangle OwnerScreenBounds { get; private set; }

        protected PopupMenuBarControl SubControl { get; private set; }

        protected override int CalcY()
        {
            // For example, an owner top of 300 and a parent height of 80 give a Y of 220.
            return OwnerScreenBounds.Y - SubControl.Parent.Height;
        }
    }
}
