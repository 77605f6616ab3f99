/*
 * Extends a DevExpress tree-list handler to supply its own objects for the editing, regular and
 * node-pressed states, and leaves every other state to the base. It also lets callers redraw the
 * drag-insert arrow.
 */
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList;
using System.Windows.Forms;

namespace CyneRex.ZenviRex.UI.Controls.SpecialTreeLists
{
    public class SpecialTreeListHandler : TreeListHandler
    {
        public void RefreshDragArrow(DragInsertPosition direction, DragEventArgs e)
        {
            // Without a current state object there is no arrow to redraw, so the call does
            // nothing.
            if (fStateData == null)
            {
                return;
            }
            fStateData.RefreshDragArrow(direction, false, e);
        }

        protected override TreeListControlState CreateState(TreeListState state)
        {
            switch (state)
            {
                case TreeListState.Editing:
                    return new MyEditingState(this);
                case TreeListState.Regular:
                    return new MyRegularState(this);
                case TreeListState.NodePressed:
                    return new MyNodePressedState(this);
                default:
                    return base.CreateState(state);
            }
        }
    }

    public class MyNodePressedState : TreeListHandler.NodePressedState
    {
        public MyNodePressedState(TreeListHandler handler) : base(handler)
        {
        }

        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
            // Rebuilds the event with Left as the button, keeping the clicks, position and wheel
            // delta, so the base treats any press as a left press.
            e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(e, ht);
        }
    }
}
