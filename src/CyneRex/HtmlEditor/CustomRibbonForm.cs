/*
 * Plugs a custom page-header view info into a ribbon: CustromRibbonViewInfo overrides the header
 * factory, and the header decides whether to draw as glass from the OS version, desktop
 * composition and the hosting form's window state.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraBars.Ribbon;

namespace CyneRex.HtmlEditor
{
    class CustromRibbonViewInfo : RibbonViewInfo
    {
        public CustromRibbonViewInfo(RibbonControl ribbon) : base(ribbon)
        {
        }

        protected override RibbonPageHeaderViewInfo CreateHeaderInfo()
        {
            return new CustomRibbonPageHeaderViewInfo(this);
        }
    }

    class CustomRibbonPageHeaderViewInfo : RibbonPageHeaderViewInfo
    {
        public CustomRibbonPageHeaderViewInfo(RibbonViewInfo viewInfo) : base(viewInfo)
        {
        }

        protected override bool IsGlassHeader
        {
            get
            {
            	Version osVersion = Environment.OSVersion.Version;
                // Major versions below 6 never get a glass header.
                if (osVersion.Major < 6)
                {
                    return false;
                }
                // Versions from 6.0 up to but not including 6.2 depend on composition, e.g. 6.1
                // takes this branch, while 6.2 or 10.0 fall through to the form check.
                if (osVersion < new Version(6, 2))
                {
                    return DwmIsCompositionEnabled();
                }
            	// From 6.2 on, glass needs a hosting RibbonForm that is Normal or Maximized; a
            	// minimized form or no form gives false.
            	RibbonForm form = ViewInfo.Form;
                if (form == null)
                {
                    return false;
                }
                if (form.WindowState == FormWindowState.Normal)
                {
                    return true;
                }
                return form.WindowState == FormWindowState.Maximized;
            }
        }
    }
}
