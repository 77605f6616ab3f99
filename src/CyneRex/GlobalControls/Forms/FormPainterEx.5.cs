/*
 * Subclasses the DevExpress skinned form painter so that IsDrawCaption always returns false, which
 * tells the base painter not to draw the caption.
 */
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Skins.XtraForm;
using DevExpress.Utils.Drawing;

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
