/*
 * Makes the DevExpress skinned form painter skip drawing the form caption, because IsDrawCaption
 * always reports false.
 */
using DevExpress.Skins.XtraForm;
using System.Runtime.CompilerServices;

namespace CyneRex.ProjectMaker
{
    public class FormPainterEx : FormPainter
    {
        protected override bool IsDrawCaption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => false;
        }
    }
}
