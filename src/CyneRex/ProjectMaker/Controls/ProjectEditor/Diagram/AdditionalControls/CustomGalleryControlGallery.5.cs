/*
 * Makes applying a find filter to the DevExpress gallery also check the first item still visible
 * afterwards, collecting visible items group by group in display order.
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
			List<GalleryItem> galleryItemList = new List<GalleryItem>();
			foreach (GalleryItemGroup group in this.Groups)
			{
				if (group.Visible)
				{
					for (int j = 0; j < group.Items.Count; j++)
					{
						GalleryItem galleryItem = group.Items[j];
						if (galleryItem.Visible)
						{
							galleryItemList.Add(galleryItem);
						}
					}
				}
			}
			return galleryItemList;
		}

		#region Overrides of GalleryControlGallery

		protected override void ApplyFindFilterCore(CriteriaOperator criteriaOperator)
		{
			base.ApplyFindFilterCore(criteriaOperator);

			// Runs after the base filter, so only items still marked visible count; with no
			// visible items, nothing is checked.
			var panels = GetVisibleItemsEx();

			if (panels.Count > 0)
				panels[0].Checked = true;
		}

		#endregion
	}
}
