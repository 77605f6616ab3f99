/*
 * Form painter that keeps the DevExpress form frame drawing but switches off drawing of the
 * caption.
 */
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Skins.XtraForm;
using DevExpress.Utils.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace CyneRex.ProjectMaker
{
    // FormPainterEx - рисует обрамление формы (строку действия)
    public class FormPainterEx : FormPainter
    {
        protected override bool IsDrawCaption => false;
    }
}
