/*
 * Checks the first still-visible gallery item after each find-filter pass. GetVisibleItemsEx walks
 * visible groups in order and collects their visible items in item order. ApplyFindFilterCore
 * calls it once the base filter has run.
 */
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;

namespace CyneRex.ProjectMaker.Controls.ProjectEditor.Diagram.AdditionalControls
{
    public class CustomGalleryControlGallery : GalleryControlGallery
    {
        public List<GalleryItem> GetVisibleItemsEx()
        {
            List<GalleryItem> list = new List<GalleryItem>();
            foreach (GalleryItemGroup group in base.Groups)
            {
                // Items in a hidden group are skipped even when they are visible themselves.
                if (!group.Visible)
                {
                    continue;
                }

                for (int i = 0; i < group.Items.Count; ++i)
                {
                    GalleryItem item = group.Items[i];
                    if (!item.Visible)
                        continue;
                    list.Add(item);
                }
            }

            return list;
        }

        protected override void ApplyFindFilterCore(CriteriaOperator criteriaOperator)
        {
            base.ApplyFindFilterCore(criteriaOperator);
            // This runs after the base call, so visibility is read after the filter is applied.
            // When nothing matches, no item is checked.
            List<GalleryItem> visibleItemsEx = GetVisibleItemsEx();
            if (visibleItemsEx.Count > 0)
                visibleItemsEx[0].Checked = true;
        }
    }
}
