/*
 * TreeList handler that swaps in custom Editing, Regular and NodePressed states and passes every
 * other state to the base handler. RefreshDragArrow lets outside code redraw the drag arrow and
 * does nothing while there is no state data. The NodePressed state rewrites each mouse down as a
 * left-button press that keeps the same clicks, position and wheel delta.
 */
using System.Windows.Forms;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList;

namespace CyneRex.ZenviRex.UI.Controls.SpecialTreeLists {
    //Перехватчик событий TreeList. Нужен для того, чтобы обрезать лишнее событие, возникающее при создании
    // фантома
    public class SpecialTreeListHandler : TreeListHandler {
        public SpecialTreeListHandler(SpecialTreeList treeList) :
            base(treeList) { }

        public void RefreshDragArrow(DragInsertPosition direction, DragEventArgs e) {
            if (fStateData == null) return;
            fStateData.RefreshDragArrow(direction, false, e);
        }

        protected override TreeListControlState CreateState(TreeListState state) {
            switch (state) {
                case TreeListState.Editing: return new MyEditingState(this);
                case TreeListState.Regular: return new MyRegularState(this);
                case TreeListState.NodePressed: return new MyNodePressedState(this);
                default: return base.CreateState(state);
            }
        }
    }

    public class MyNodePressedState : TreeListHandler.NodePressedState {
        public MyNodePressedState(TreeListHandler handler_) : base(handler_) { }
        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht) {
            e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(e, ht);
        }
    }
}
