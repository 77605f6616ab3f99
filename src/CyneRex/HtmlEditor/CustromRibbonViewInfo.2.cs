/*
 * Has the ribbon build a CustomRibbonPageHeaderViewInfo, given this view info, whose glass header
 * depends on OS version and window state.
 */
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Handler;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraBars;

namespace CyneRex.HtmlEditor
{
    internal class CustromRibbonViewInfo : RibbonViewInfo
    {
        protected override RibbonPageHeaderViewInfo CreateHeaderInfo()
        {
            return new CustomRibbonPageHeaderViewInfo(this);
        }
    }
}
