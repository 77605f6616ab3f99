/*
 * Form painter that reports no caption should be drawn, because IsDrawCaption returns false for
 * every form it paints.
 */
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Skins.XtraForm;
using DevExpress.Utils.Frames;
using System.Windows.Forms;

namespace CyneRex.ProjectMaker
{
    public class FormPainterEx : FormPainter
    {
        #region Properties
        protected override bool IsDrawCaption
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}
