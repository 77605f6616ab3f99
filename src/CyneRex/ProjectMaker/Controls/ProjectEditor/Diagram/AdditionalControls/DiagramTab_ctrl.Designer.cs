using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraTreeList.Handler;

namespace CyneRex.ProjectMaker.Controls.ProjectEditor.Diagram.AdditionalControls
{
    public class CustomGalleryControlGallery : GalleryControlGallery
    {
        public List<GalleryItem> GetVisibleItemsEx()
        {
            List<GalleryItem> items = new List<GalleryItem>();
            foreach (GalleryItemGroup galleryItemGroup in Groups)
                if (galleryItemGroup.Visible)
                    for (int index = 0; index < galleryItemGroup.Items.Count; index++)
                    {
                        GalleryItem item = galleryItemGroup.Items[index];
                        if (item.Visible)
                            items.Add(item);
                    }

            return items;
        }

        protected override void ApplyFindFilterCore(CriteriaOperator criteriaOperator)
        {
            base.ApplyFindFilterCore(criteriaOperator);
            List<GalleryItem> visibleItemsEx = GetVisibleItemsEx();
            if (visibleItemsEx.Count > 0)
                visibleItemsEx[0].Checked = true;
        }
    }
}

namespace CyneRex.ZenviRex.UI.Controls.SpecialTreeLists
{
    public class SpecialTreeListHandler : TreeListHandler // Особый хендлер
    {
        public new void RefreshDragArrow(DragInsertPosition direction, DragEventArgs e)
        {
            if (this.fStateData == null)
                return;
            this.fStateData.RefreshDragArrow(direction, false, e);
            
        }
        protected override TreeListControlState CreateState(TreeListState state)
        {
            if (state == TreeListState.Regular)
                return new MyRegularState(this);
            else if (state == TreeListState.Editing)
                return new MyEditingState(this);
            else if (state == TreeListState.NodePressed)
                return new MyNodePressedState(this);
            else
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
            MouseEventArgs newEventArgs = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(newEventArgs, ht);
        }
    }
    
    public class MyNodePressedState : TreeListHandler.NodePressedState
    {
        public MyNodePressedState(TreeListHandler handler) : base(handler)
        {
        }

        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
            MouseEventArgs newEventArgs = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(newEventArgs, ht);
        }
    }
    public class MyEditingState : TreeListHandler.EditingState
    {
        public MyEditingState(TreeListHandler handler) : base(handler)
        {
        }

        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
            MouseEventArgs newEventArgs = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(newEventArgs, ht);
        }
    }
}
