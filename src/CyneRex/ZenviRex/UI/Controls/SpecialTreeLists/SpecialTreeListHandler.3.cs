/*
 * Extends the DevExpress tree list handler so that its editing, regular and node-pressed states
 * are built from custom state classes. It also lets outside code redraw the drag insertion arrow
 * for a given position.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Handler;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace CyneRex.ZenviRex.UI.Controls.SpecialTreeLists
{
    public class SpecialTreeListHandler : TreeListHandler
    {
        public SpecialTreeListHandler(TreeList treeList) : base(treeList)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshDragArrow(DragInsertPosition direction, DragEventArgs e)
        {
            // When fStateData is null there is no state to redraw through, so the call does
            // nothing.
            if ((object)fStateData == null)
            {
                return;
            }
            // The false argument is passed unchanged on every call.
            fStateData.RefreshDragArrow(direction, false, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override TreeListHandler.TreeListControlState CreateState(TreeListState state)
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
            // All other states keep the base handler's default objects.
            return base.CreateState(state);
        }
    }
}
