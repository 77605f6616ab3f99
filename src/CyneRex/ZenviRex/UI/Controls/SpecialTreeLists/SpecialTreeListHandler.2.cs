/*
 * Extends the DevExpress tree list handler so that it creates custom state objects for the
 * regular, editing and node-pressed states. It also lets outside code redraw the drag insertion
 * arrow. The node-pressed state treats every mouse press as a left click.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Handler;
using System.Windows.Forms;

namespace CyneRex.ZenviRex.UI.Controls.SpecialTreeLists
{
    public class SpecialTreeListHandler : TreeListHandler
    {

        public void RefreshDragArrow(DragInsertPosition direction, DragEventArgs e)
        {
            // Without current state data there is no arrow to redraw, so the call does nothing.
            if (fStateData == null) return;
            fStateData.RefreshDragArrow(direction, false, e);
        }

        protected override TreeListHandler.TreeListControlState CreateState(TreeListState state)
        {
            if (state == TreeListState.Regular) return new MyRegularState(this);
            if (state == TreeListState.Editing) return new MyEditingState(this);
            if (state == TreeListState.NodePressed) return new MyNodePressedState(this);
            return base.CreateState(state);
        }
    }
    public class MyNodePressedState : TreeListHandler.NodePressedState
    {
        public MyNodePressedState(TreeListHandler handler) : base(handler)
        {
        }

        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
            // Rebuilds the arguments with the Left button but keeps the clicks, position and wheel
            // delta. The base class then handles right or middle presses exactly like left ones.
            e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(e, ht);
        }
    }
}
