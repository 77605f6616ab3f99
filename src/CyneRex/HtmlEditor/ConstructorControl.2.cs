/*
 * Sealed user control with a nested toolbox view info whose group content bounds are always an
 * empty rectangle.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CyneRex.HtmlEditor
{
  public sealed class ConstructorControl : DevExpress.XtraEditors.XtraUserControl
  {
    public class MyToolboxViewInfo : DevExpress.XtraToolbox.ToolboxViewInfo
    {
        protected override Rectangle CalcGroupsContentBounds(Rectangle rect)
        {
            return Rectangle.Empty;
        }
    }

  }

    
}
