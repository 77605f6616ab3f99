/*
 * Extends a gallery so that applying a find filter also checks the first item left visible.
 * GetVisibleItemsEx collects items only from visible groups, keeping group order and then item
 * order, and skips hidden items; ApplyFindFilterCore calls it after the base filter has run, so
 * the choice is made against the filtered result.
 */
using DevExpress.Data.Filtering;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using System.Collections.Generic;

namespace CyneRex.ProjectMaker.Controls.ProjectEditor.Diagram.AdditionalControls
{
    public class CustomGalleryControlGallery : GalleryControlGallery
    {
        #region Methods
        public List<GalleryItem> GetVisibleItemsEx()
        {
            List<GalleryItem> result = new List<GalleryItem>();

            foreach (GalleryItemGroup group in base.Groups)
            {
                if (group.Visible)
                {
                    for (int i = 0; i < group.Items.Count; i++)
                    {
                        GalleryItem item = group.Items[i];
                        if (item.Visible)
                        {
                            result.Add(item);
                        }
                    }
                }
            }
            return result;
        }

        protected override void ApplyFindFilterCore(CriteriaOperator criteriaOperator)
        {
            base.ApplyFindFilterCore(criteriaOperator);
            var visibleItemsEx = GetVisibleItemsEx();
            // An empty list, such as from a filter matching nothing, skips the check step
            // entirely.
            if (visibleItemsEx.Count > 0)
                visibleItemsEx[0].Checked = true;
        }
        #endregion

        #region Constructors
        public CustomGalleryControlGallery(GalleryControl galleryControl) : base(
            galleryControl)
        {
        }
        #endregion
    }
}
