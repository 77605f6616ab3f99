/*
 * Treats every mouse-down in the tree list's node-pressed state as a left-button press, so right
 * or middle presses on a node are handled by the base logic as left clicks.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Handler;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace CyneRex.ZenviRex.UI.Controls.SpecialTreeLists
{
    public class MyNodePressedState : TreeListHandler.NodePressedState
    {
        public MyNodePressedState(TreeListHandler handler) : base(handler)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
            // Only the button is replaced; click count, position and wheel delta are copied from
            // the original event.
            e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(e, ht);
        }
    }
}
