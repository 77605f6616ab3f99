using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace CyneRex.HtmlEditor
{
    /// <summary>
    /// Ribbon view info that supplies a custom page header view info.
    /// </summary>
    internal class CustromRibbonViewInfo : RibbonViewInfo
    {
        public CustromRibbonViewInfo(RibbonControl ribbon) : base(ribbon)
        {
        }

        protected override RibbonPageHeaderViewInfo CreateHeaderInfo()
        {
            // Returned to the base ribbon's header factory, so page headers are drawn by the
            // custom header view info instead of the default.
            return new CustomRibbonPageHeaderViewInfo(this);
        }
    }
}
