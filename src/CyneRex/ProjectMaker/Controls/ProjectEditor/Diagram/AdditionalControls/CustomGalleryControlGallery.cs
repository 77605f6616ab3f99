/*
 * Extends the ribbon gallery so that, after a find filter runs, the first item still shown is
 * checked. The visible items are gathered by walking visible groups and their visible items in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraBars.Ribbon;

namespace CyneRex.ProjectMaker.Controls.ProjectEditor.Diagram.AdditionalControls
{
	public class CustomGalleryControlGallery : GalleryControlGallery
	{
		public List<GalleryItem> GetVisibleItemsEx()
		{
			List<GalleryItem> visibleItems = new List<GalleryItem>();
			foreach (GalleryItemGroup group in Groups)
			{
				if (group.Visible == false)
					continue;
				for (int i = 0; i < group.Items.Count; i++)
				{
					GalleryItem item = group.Items[i];
					if (item.Visible == false)
						continue;
					visibleItems.Add(item);
				}
			}
			return visibleItems;
		}

		protected override void ApplyFindFilterCore(DevExpress.Data.Filtering.CriteriaOperator criteriaOperator)
		{
			// The base filter runs first so the Visible flags match the new search before the
			// first match is picked. If nothing matches, nothing is checked.
			base.ApplyFindFilterCore(criteriaOperator);
			List<GalleryItem> visibleItems = GetVisibleItemsEx();
			if (0<visibleItems.Count)
				visibleItems[0].Checked = true;
		}
	}
}
