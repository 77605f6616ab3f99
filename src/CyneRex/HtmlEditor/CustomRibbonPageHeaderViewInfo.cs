/*
 * Decides whether the ribbon page header is drawn as a glass header, based on the Windows version,
 * desktop composition and the owning form's window state.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace CyneRex.HtmlEditor
{
    internal partial class CustomRibbonPageHeaderViewInfo : RibbonPageHeaderViewInfo
    {
        public CustomRibbonPageHeaderViewInfo(RibbonViewInfo viewInfo)
            : base(viewInfo)
        {
        }

        protected override bool IsGlassHeader
        {
            get
            {
                Version version = Environment.OSVersion.Version;
                if (version.Major < 6)
                {
                    return false;
                }
                // Versions 6.0 and 6.1 use glass only while composition is enabled; 6.2 and later
                // skip this and fall through to the window-state check.
                if (version >= new Version(6, 0) && version < new Version(6, 2))
                {
                    return DwmIsCompositionEnabled();
                }
                RibbonForm form = ViewInfo.Form;
                if (form == null)
                {
                    return false;
                }
                // Normal or maximized gives glass; minimized gives false.
                if (form.WindowState == FormWindowState.Normal)
                {
                    return true;
                }
                return form.WindowState == FormWindowState.Maximized;
            }
        }
    }
}
