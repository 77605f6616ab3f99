/*
 * Customizes tree list mouse handling: the handler swaps in its own state objects for the Editing,
 * Regular and NodePressed states, and each of those turns every mouse-down into a left-button
 * press before passing it to the base state. The handler also exposes the drag-arrow refresh of
 * its current state data. Any other state uses the base factory.
 */
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Handler;

namespace CyneRex.ZenvalorPoster.UI.Controls.SpecialTreeLists
{
    public class SpecialTreeListHandler:TreeListHandler
    {
        public SpecialTreeListHandler(TreeList treeList) : base(treeList)
        {
        }

        /// <summary>
        /// Does nothing while no state data exists; otherwise forwards the direction and drag
        /// event, with false as the second argument.
        /// </summary>
        public void RefreshDragArrow(DragInsertPosition direction, DragEventArgs e)
        {
            if (fStateData == null)
                return;
            fStateData.RefreshDragArrow(direction, false, e);
        }

        /// <summary>
        /// Maps a state value to the object that handles input in it; three states get subclasses
        /// and the rest keep the default.
        /// </summary>
        protected override TreeListControlState CreateState(TreeListState state)
        {
            if (state == TreeListState.Editing)
            {
                return new MyEditingState(this);
            }

            if (state == TreeListState.Regular)
            {
                return new MyRegularState(this);
            }

            if (state == TreeListState.NodePressed)
            {
                return new MyNodePressedState(this);
            }
            return base.CreateState(state);
        }
    }

    public class MyRegularState : TreeListHandler.RegularState
    {
        public MyRegularState(TreeListHandler handler) : base(handler)
        {
        }

        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
            // Rebuilding the event with MouseButtons.Left keeps clicks, position and wheel delta,
            // so a right-click at (10,20) reaches the base state as a left press at (10,20).
            e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(e, ht);
        }
    }

    public class MyNodePressedState : TreeListHandler.NodePressedState
    {
        public MyNodePressedState(TreeListHandler handler) : base(handler)
        {
        }

        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
            // Same left-button rewrite as in the regular state, applied while a node is pressed.
            e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(e, ht);
        }
    }

    public class MyEditingState:TreeListHandler.EditingState
    {
        public MyEditingState(TreeListHandler handler) : base(handler)
        {
        }

        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
            // Same left-button rewrite, applied while an editor is open.
            e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(e, ht);
        }
    }
}
