/*
 * Decides whether the ribbon page header is drawn as glass from the Windows version and, from 6.2
 * on, the host form's window state.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace CyneRex.HtmlEditor
{
    internal class CustomRibbonPageHeaderViewInfo : RibbonPageHeaderViewInfo
    {
        protected override bool IsGlassHeader
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Version version = Environment.OSVersion.Version;
                if (version.Major < 6)
                {
                    return false;
                }
                // Versions 6.0 and 6.1 follow the current desktop composition setting; from 6.2
                // on, the window state decides instead.
                if (version < new Version(6, 2))
                {
                    return DwmIsCompositionEnabled();
                }
                // A null Form passes the cast and yields false below; a minimized form also yields
                // false.
                RibbonForm ribbonForm = (RibbonForm)ViewInfo.Form;
                if (ribbonForm == null)
                {
                    return false;
                }
                if (ribbonForm.WindowState == FormWindowState.Normal)
                {
                    return true;
                }
                return ribbonForm.WindowState == FormWindowState.Maximized;
            }
        }
    }
}
