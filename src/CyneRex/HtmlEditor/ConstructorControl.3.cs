/*
 * Nests a toolbox view info in the user control that ignores the rectangle it is given and always
 * reports empty bounds for group content.
 */
using System.Drawing;
using DevExpress.XtraToolbox;

namespace CyneRex.HtmlEditor
{
    using DevExpress.XtraEditors;

    public sealed class ConstructorControl : XtraUserControl
    {
        public class MyToolboxViewInfo : ToolboxViewInfo
        {
            protected override System.Drawing.Rectangle CalcGroupsContentBounds(System.Drawing.Rectangle rect)
            {
                return System.Drawing.Rectangle.Empty;
            }
        }
    }
}
