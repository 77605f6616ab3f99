/*
 * Range track bar whose view info hands out a skin painter that can draw two coloured bars across
 * the selected range before the thumbs. CustomRangeTrackBarViewInfo builds
 * SkinCustomRangeTrackBarObjectPainter from its LookAndFeel, and the painter reads colours and
 * thicknesses from the RepositoryItemCustomRangeTrackBar.
 */
using System;
using System.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace ZenbeNor.AdditionalControls
{
    public class CustomRangeTrackBarViewInfo : RangeTrackBarViewInfo
    {
        public CustomRangeTrackBarViewInfo(RepositoryItem item)
            : base(item)
        {
        }

        public override TrackBarObjectPainter GetTrackPainter() => new SkinCustomRangeTrackBarObjectPainter(LookAndFeel);
    }
}
namespace ZenbeNor.AdditionalControls
{
    public class SkinCustomRangeTrackBarObjectPainter : SkinRangeTrackBarObjectPainter
    {
        public SkinCustomRangeTrackBarObjectPainter(ISkinProvider provider)
            : base(provider)
        {
        }

        public override void DrawThumb(TrackBarObjectInfoArgs e)
        {
            RepositoryItemCustomRangeTrackBar item = e.ViewInfo.Item as RepositoryItemCustomRangeTrackBar;
            // Color.Empty means no custom range bars, so only the skinned thumbs are drawn.
            if (item.RangeTrackColor == Color.Empty)
            {
                base.DrawThumb(e);
                return;
            }
            Rectangle filledRect = GetFilledRect(e);
            // The +1 nudges the centre down; e.g. Y=10 and Height=6 give 10+3+1=14, so a thickness
            // of 4 puts the top bar at Y=12, 4 px high.
            int centerY = filledRect.Y + filledRect.Height / 2 + 1;
            int halfThickness = item.RangeTrackThickness / 2;
            Rectangle rect = new Rectangle(filledRect.X, centerY - halfThickness, filledRect.Width, item.RangeTrackThickness);
            SolidBrush topBrush = new SolidBrush(item.RangeTrackColor);
            try
            {
                e.Graphics.FillRectangle(topBrush, rect);
            }
            finally
            {
                if (topBrush != null)
                {
                    topBrush.Dispose();
                }
            }
            // The bottom bar starts a fixed 12 px below the top bar's top edge and uses its own
            // thickness and colour.
            rect = new Rectangle(filledRect.X, centerY - halfThickness + 12, filledRect.Width, item.RangeTrackThicknessBottom);
            SolidBrush bottomBrush = new SolidBrush(item.RangeTrackColorBottom);
            try
            {
                e.Graphics.FillRectangle(bottomBrush, rect);
            }
            finally
            {
                if (bottomBrush != null)
                {
                    bottomBrush.Dispose();
                }
            }
            // Thumbs are drawn last so they sit over both bars.
            base.DrawThumb(e);
        }
    }
}
