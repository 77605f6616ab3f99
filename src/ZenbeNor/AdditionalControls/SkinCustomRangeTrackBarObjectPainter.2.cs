/*
 * Paints a range track bar's thumbs: when the item sets a range color, two colored bands are drawn
 * across the selected span, then the skin's normal thumbs on top.
 */
using System.Drawing;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils.Drawing;

namespace ZenbeNor.AdditionalControls
{
    public class SkinCustomRangeTrackBarObjectPainter : SkinRangeTrackBarObjectPainter
    {
        public override void DrawThumb(TrackBarObjectInfoArgs e)
        {
            RepositoryItemCustomRangeTrackBar item = ((TrackBarViewInfo)e.ViewInfo).Item as RepositoryItemCustomRangeTrackBar;
            // An empty color means no custom bands, so only the skin drawing runs.
            if (item.RangeTrackColor == Color.Empty)
            {
                base.DrawThumb(e);
                return;
            }
            Rectangle filledRect = GetFilledRect(e);
            // For Y=10 and Height=20, centerY is 10+10+1=21.
            int centerY = filledRect.Y + filledRect.Height / 2 + 1;
            int halfThickness = item.RangeTrackThickness / 2;

            // With thickness 5, halfThickness is 2 by integer division, so the band spans Y 19 to
            // 24.
            Rectangle rect = new Rectangle(filledRect.X, centerY - halfThickness, filledRect.Width, item.RangeTrackThickness);
            using (SolidBrush brush = new SolidBrush(item.RangeTrackColor))
            {
                e.Graphics.FillRectangle(brush, rect);
            }

            // The lower band starts 12 pixels below the upper band's top and has its own thickness
            // and color.
            Rectangle rect_bottom = new Rectangle(filledRect.X, centerY - halfThickness + 12, filledRect.Width, item.RangeTrackThicknessBottom);
            using (SolidBrush brush_bottom = new SolidBrush(item.RangeTrackColorBottom))
            {
                e.Graphics.FillRectangle(brush_bottom, rect_bottom);
            }

            // Drawn last so the thumbs sit over both bands.
            base.DrawThumb(e);
        }
    }
}
