/*
 * Treats every mouse-down in the tree list's regular state as a left-button press before handing
 * it to the base DevExpress handling.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Handler;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace CyneRex.ZenviRex.UI.Controls.SpecialTreeLists
{
    public class MyRegularState : TreeListHandler.RegularState
    {
        public MyRegularState(TreeListHandler handler) : base(handler)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
            // Building a new event keeps the original click count, coordinates and delta, changing
            // the button alone.
            e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(e, ht);
        }
    }
}
