/*
 * Makes a ribbon draw its page header as glass according to the Windows version and the form's
 * window state. CustromRibbonViewInfo overrides CreateHeaderInfo so the ribbon builds a
 * CustomRibbonPageHeaderViewInfo, and that class's IsGlassHeader override decides the glass
 * setting each time it is read.
 */
using System;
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

        /// <summary>
        /// On version 6.2 or later, glass is used only when the form is a RibbonForm that is
        /// maximized or in its normal state. A minimized form, or a form that is not a RibbonForm,
        /// falls through to false. Versions 6.0 and 6.1 follow DwmIsCompositionEnabled, and
        /// anything older returns false.
        /// </summary>
        protected override bool IsGlassHeader
        {
            get
            {
                Version winVer = Environment.OSVersion.Version;
                if (winVer >= new Version(6, 2))//Win 8 and higher
                {
                    RibbonForm ribbonForm = ViewInfo.Form as RibbonForm;
                    if (ribbonForm != null)
                    {
                        if (ribbonForm.WindowState == System.Windows.Forms.FormWindowState.Maximized)
                        {
                            return true;
                        }
                        else if (ribbonForm.WindowState == System.Windows.Forms.FormWindowState.Normal)
                        {
                            return true;
                        }

                    }
                }
                else if (winVer >= new Version(6, 0))//Vista and Win 7
                {
                    return DwmIsCompositionEnabled();
                }
                return false;
            }
        }
    }
}
