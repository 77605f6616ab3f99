using System;
using DevExpress.XtraBars.Ribbon;
using System.Windows.Forms;



namespace CyneRex.HtmlEditor
{
    internal class CustromRibbonViewInfo : DevExpress.XtraBars.Ribbon.ViewInfo.RibbonViewInfo
    {

        protected override DevExpress.XtraBars.Ribbon.ViewInfo.RibbonPageHeaderViewInfo CreateHeaderInfo()
        {
            return new CustomRibbonPageHeaderViewInfo(this);
        }
    }

    internal class CustomRibbonPageHeaderViewInfo : DevExpress.XtraBars.Ribbon.ViewInfo.RibbonPageHeaderViewInfo
    {
        public CustomRibbonPageHeaderViewInfo(DevExpress.XtraBars.Ribbon.ViewInfo.RibbonViewInfo viewInfo) : base(viewInfo)
        {
        }

        protected override bool IsGlassHeader
        {
            get
            {
                Version version = Environment.OSVersion.Version;
                if (version.Major >= 6)
                {
                    if (version >= new System.Version(6, 0) && version < new System.Version(6, 2))
                        return DwmIsCompositionEnabled();

                    DevExpress.XtraBars.Ribbon.RibbonForm form = (DevExpress.XtraBars.Ribbon.RibbonForm)this.ViewInfo.Form;
                    if (form == null)
                        return false;
                    if (form.WindowState == System.Windows.Forms.FormWindowState.Normal)
                        return true;
                    return form.WindowState == System.Windows.Forms.FormWindowState.Maximized;
                }

                return false;
            }
        }
    }
}
