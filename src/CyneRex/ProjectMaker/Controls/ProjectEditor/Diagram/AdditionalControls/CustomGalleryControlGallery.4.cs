/*
 * Extends a DevExpress gallery so that after a find filter is applied, the first visible item in a
 * visible group becomes checked. Items are gathered group by group in gallery order, so group and
 * item order decide which item counts as first.
 */
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraBars.Ribbon;

namespace CyneRex.ProjectMaker.Controls.ProjectEditor.Diagram.AdditionalControls
{
    public class CustomGalleryControlGallery : GalleryControlGallery
    {

        /// <summary>
        /// Builds a new list on each call; an item in a hidden group is left out even when its own
        /// Visible is true.
        /// </summary>
        public List<GalleryItem> GetVisibleItemsEx()
        {            
            List<GalleryItem> all = new List<GalleryItem>();
            foreach (GalleryItemGroup itemGroup in Groups)
            {
                if (itemGroup.Visible)
                {                    
                    for (int i = 0; i < itemGroup.Items.Count; i++)
                    {
                        GalleryItem item = itemGroup.Items[i];
                        if (item.Visible)
                        {
                            all.Add(item);
                        }                        
                    }
                }                
            }
            return all;
        }                

        protected override void ApplyFindFilterCore(CriteriaOperator criteriaOperator)
        {
            // Items are gathered only after the base call, so the check goes to the first item
            // still visible once the filter is in place; an empty result leaves every check state
            // as it was.
            base.ApplyFindFilterCore(criteriaOperator);
            var items = GetVisibleItemsEx();
            if (items.Count > 0)
                items[0].Checked = true;
        }
    }
}
