/*
 * Supplies a DevExpress form painter that keeps all inherited skinned frame painting but reports
 * that no caption should be drawn.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms.Design;
using System.Runtime.CompilerServices;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.Skins.XtraForm;

namespace CyneRex.GlobalControls.Forms {
	public class FormPainterEx: FormPainter {

		public FormPainterEx(Control owner, ISkinProvider provider) : base(owner, provider) {
		}

		/// <summary>
		/// Returning false makes the base painter skip caption drawing; everything else is
		/// inherited.
		/// </summary>
		protected override bool IsDrawCaption {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => false;
		}
	}
}
