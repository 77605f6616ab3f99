using System;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Text;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Drawing;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.Utils;


namespace CyneRex.HtmlEditor
{
    internal partial class CustomRibbonPageHeaderViewInfo : RibbonPageHeaderViewInfo
    {
        
        protected override bool IsGlassHeader
        {
            get
            {
                // Earlier Windows versions never use a glass header.
                if (Environment.OSVersion.Version < new Version(6, 0))
                    return false;
                // On 6.0 and 6.1 the header follows the live DWM composition setting.
                if ((Environment.OSVersion.Version >= new Version(6, 0)) && 
                    (Environment.OSVersion.Version < new Version(6, 2)))
                    return DwmIsCompositionEnabled();
                // On 6.2 and later, glass depends only on the form's state. A minimized form or a
                // missing form, or one that is no ribbon form, gives false.
                RibbonForm form = base.ViewInfo.Form as RibbonForm;
                if (form == null)
                    return false;
                return
                    ((form.WindowState == FormWindowState.Maximized) || (form.WindowState == FormWindowState.Normal));
            }
        }

    }

}
