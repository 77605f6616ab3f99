/*
 * Shrinks the toolbox group area to nothing: the nested view-info subclass of the DevExpress
 * toolbox returns an empty rectangle where the base class would compute the bounds of the groups
 * content.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using CyneRex.SyntaxEditor;
using DevExpress.XtraToolbox;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors.Frames;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraToolbox.Drawing;
using DevExpress.XtraToolbox.ViewInfo;
using DevExpress.XtraWizard;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Alerter;

namespace CyneRex.HtmlEditor
{
    public sealed class ConstructorControl : XtraUserControl
    {
        public class MyToolboxViewInfo : ToolboxViewInfo
        {
        	
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override Rectangle CalcGroupsContentBounds(Rectangle rect)
            {
                // No part of the passed-in rect is used, so the groups content always gets zero
                // width and height at location 0,0.
                Rectangle empty = Rectangle.Empty;
                return empty;
            }
        }
    }
}
