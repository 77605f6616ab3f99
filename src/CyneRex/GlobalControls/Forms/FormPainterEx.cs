/*
 * Subclasses the DevExpress form painter so that the skinned form it paints is drawn without a
 * caption; all other painting is inherited from FormPainter.
 */
using DevExpress.Skins.XtraForm;
using DevExpress.Skins;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils.Paint;

namespace CyneRex.GlobalControls.Forms
{
    public class FormPainterEx : FormPainter
    {
        public FormPainterEx(System.Windows.Forms.Control owner, ISkinProvider provider) : base(owner, provider)
        {
        }

        /// <summary>
        /// Returning false for every owner turns off caption drawing whatever the skin or form
        /// state.
        /// </summary>
        protected override bool IsDrawCaption
        {
            get
            {
                return false;
            }
        }
    }
}
