/*
 * Extends the DevExpress skinned form painter. It passes the owner control and skin provider
 * straight to the base and overrides only IsDrawCaption.
 */
using System.Windows.Forms;
using DevExpress.Skins.XtraForm;
using DevExpress.Skins;


namespace CyneRex.ProjectMaker
{
    public class FormPainterEx:FormPainter
    {
        public FormPainterEx(Control owner, ISkinProvider provider) : base(owner, provider)
        {
        }

        protected override bool IsDrawCaption
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // This is fixed to false whatever the owner or skin, so base painting logic that
                // checks this property treats the caption as not drawn.
                return false;
            }
        }
    }
}
