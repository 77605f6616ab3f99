/*
 * Skinned form painter that keeps the base FormPainter behaviour but reports that the caption
 * should not be drawn.
 */
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Skins.XtraForm;
using CyneRex.GlobalControls.Forms;

namespace CyneRex.GlobalControls.Forms
{
    public class FormPainterEx : FormPainter
    {
        public FormPainterEx(Control owner, ISkinProvider provider)
            : base(owner, provider)
        {
        }

        protected override bool IsDrawCaption => false;
    }
}
