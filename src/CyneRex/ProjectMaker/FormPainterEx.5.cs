/*
 * A skinned form painter that reports IsDrawCaption as false, so the base painter is told not to
 * draw the caption. The constructor passes both arguments straight to the base.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Skins.XtraForm;

namespace CyneRex.ProjectMaker
{
    public class FormPainterEx : FormPainter
    {
        public FormPainterEx(Control owner, ISkinProvider provider)
            : base(owner, provider)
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
