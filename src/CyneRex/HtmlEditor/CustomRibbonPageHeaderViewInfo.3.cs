/*
 * Decides whether a ribbon page header is drawn as glass, based on the Windows version and, on
 * newer versions, the state of the owning ribbon form.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Paint;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraEditors.ViewInfo;

namespace CyneRex.HtmlEditor
{
	internal partial class CustomRibbonPageHeaderViewInfo : RibbonPageHeaderViewInfo
	{
		public CustomRibbonPageHeaderViewInfo(RibbonViewInfo viewInfo) : base(viewInfo)
		{
		}

		protected override bool IsGlassHeader
		{
			get
			{
				Version version = Environment.OSVersion.Version;
				// Major versions below 6 never get a glass header.
				if (version.Major < 6)
				{
					return false;
				}
				// Versions from 6.0 up to but not including 6.2 follow whatever
				// DwmIsCompositionEnabled reports.
				if (version >= new Version(6, 0) && version < new Version(6, 2))
				{
					return DwmIsCompositionEnabled();
				}
				// From 6.2 on, the answer depends on the owning ribbon form, and without one the
				// header is not glass.
				RibbonForm ownerForm = ((RibbonViewInfo)base.ViewInfo).Form;
				if (ownerForm == null)
				{
					return false;
				}
				// Normal and maximized windows get glass, and a minimized form falls through to
				// false.
				if (ownerForm.WindowState == FormWindowState.Normal)
				{
					return true;
				}
				return ownerForm.WindowState == FormWindowState.Maximized;
			}
		}
	}
}
