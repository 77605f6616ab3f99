/*
 * Declares a user control whose shown body only nests a toolbox view-info subclass, which gives
 * the toolbox groups an empty content area.
 */
using System.Windows.Forms;
using DevExpress.XtraToolbox;
using DevExpress.XtraBars;
using System.Drawing;
using DevExpress.XtraBars.Ribbon;
using System.Windows.Forms.VisualStyles;
using DevExpress.XtraToolbox.ViewInfo;
using DevExpress.XtraToolbox.Drawing;
using CyneRex.HtmlEditor.Common;
using DevExpress.XtraEditors;
using System.Xml.Schema;

namespace CyneRex.HtmlEditor
{ 
    public sealed class ConstructorControl : XtraUserControl
    {
        #region INTERNAL CLASES
        public class MyToolboxViewInfo : ToolboxViewInfo
        {
            public MyToolboxViewInfo(ToolboxControl toolbox) : base(toolbox)
            {
            }

            /// <summary>
            /// Whatever rect the caller passes, the result is Rectangle.Empty, so the groups
            /// content gets zero width and height at location 0,0.
            /// </summary>
            protected override Rectangle CalcGroupsContentBounds(Rectangle rect)
            {
                return Rectangle.Empty;
            }
        }
        #endregion
    }
}
