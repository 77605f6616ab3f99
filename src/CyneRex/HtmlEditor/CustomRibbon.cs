/*
 * Makes the ribbon page header choose glass drawing from the OS version and the window state: the
 * ribbon view info swaps in the custom header view info, and its IsGlassHeader property runs the
 * checks.
 */
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using System;
using System.Windows.Forms;

namespace CyneRex.HtmlEditor
{
    internal class CustromRibbonViewInfo : RibbonViewInfo
    {
        protected override RibbonPageHeaderViewInfo CreateHeaderInfo()
        {
            return new CustomRibbonPageHeaderViewInfo(this);
        }
    }
    internal partial class CustomRibbonPageHeaderViewInfo : RibbonPageHeaderViewInfo
    {
        protected override bool IsGlassHeader
        {
            get
            {
                OperatingSystem osVersion = Environment.OSVersion;
                Version version = osVersion.Version;
                if (version.Major < 6) return false;

                // On Vista and higher we also need to check for composition
                if (version >= new Version(6, 0) && version < new Version(6, 2))
                {
                    // Versions 6.0 and 6.1 depend only on composition, so 6.1 lands here, while
                    // 6.2 and later go on to the form checks.
                    return DwmIsCompositionEnabled();
                }

                // The header gets no glass if the form is not a RibbonForm or is minimized.
                RibbonForm ribbonForm = ViewInfo.Form as RibbonForm;
                if (ribbonForm == null) return false;

                if (ribbonForm.WindowState == FormWindowState.Normal) return true;

                return ribbonForm.WindowState == FormWindowState.Maximized;
            }
        }
    }
}
