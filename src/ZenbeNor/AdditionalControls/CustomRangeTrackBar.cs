/*
 * Gives range track bars a custom painter that can paint two solid coloured stripes across the
 * selected range before the thumbs are drawn. The view info supplies the painter, and the painter
 * reads colours and thicknesses from the control's repository item.
 */
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using System.Drawing;

namespace ZenbeNor.AdditionalControls
{
    public class CustomRangeTrackBarViewInfo : RangeTrackBarViewInfo
    {
        public CustomRangeTrackBarViewInfo(RepositoryItem item) : base(item)
        {
        }

        /// <summary>
        /// A new painter is built on each call, bound to the current look and feel.
        /// </summary>
        public override TrackBarObjectPainter GetTrackPainter()
        {
            return new SkinCustomRangeTrackBarObjectPainter(LookAndFeel);
        }
    }

    public class SkinCustomRangeTrackBarObjectPainter : SkinRangeTrackBarObjectPainter
    {
        public SkinCustomRangeTrackBarObjectPainter(ISkinProvider provider) : base(provider)
        {
        }

        public override void DrawThumb(TrackBarObjectInfoArgs e)
        {
            RepositoryItemCustomRangeTrackBar item = e.ViewInfo.Item as RepositoryItemCustomRangeTrackBar;
            // An empty colour means no custom stripes, so painting falls back to the skin's thumb
            // drawing alone.
            if (item.RangeTrackColor == Color.Empty)
            {
                base.DrawThumb(e);
                return;
            }
            Rectangle filledRect = GetFilledRect(e);
            // Worked example: filled Y 10, height 20 gives centerY 21; thickness 4 gives half 2,
            // so the stripe starts at Y 19.
            int centerY = filledRect.Y + filledRect.Height / 2 + 1;
            int thickness = item.RangeTrackThickness / 2;
            Rectangle track = new Rectangle(filledRect.X, centerY - thickness, filledRect.Width, item.RangeTrackThickness);
            using (SolidBrush brush = new SolidBrush(item.RangeTrackColor))
                e.Graphics.FillRectangle(brush, track);
            // The second stripe sits 12 pixels below the first stripe's top, with its own
            // thickness and colour.
            Rectangle trackBottom = new Rectangle(filledRect.X, centerY - thickness + 12, filledRect.Width, item.RangeTrackThicknessBottom);
            using (SolidBrush brush = new SolidBrush(item.RangeTrackColorBottom))
                e.Graphics.FillRectangle(brush, trackBottom);

            // Drawn last so the thumbs paint over both stripes.
            base.DrawThumb(e);
        }
    }
}
