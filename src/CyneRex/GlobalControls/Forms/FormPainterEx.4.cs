/*
 * A form painter that keeps the skin's frame painting but reports that no caption should be drawn.
 */
using DevExpress.Skins;
using DevExpress.Skins.XtraForm;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyneRex.GlobalControls.Forms
{
	public class FormPainterEx : FormPainter
	{
		public FormPainterEx(Control owner, ISkinProvider provider) : base(owner, provider)
		{
		}

		protected override bool IsDrawCaption
		{
			get
			{
				return false;
			}
		}
	}
}
