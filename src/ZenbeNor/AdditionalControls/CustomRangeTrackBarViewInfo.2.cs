/*
 * Range track bar view info whose only change is to return the custom skin painter, so its thumbs
 * are drawn with that painter's extra colored bands.
 */
using DevExpress.Utils.Paint;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace ZenbeNor.AdditionalControls
{
    public class CustomRangeTrackBarViewInfo : RangeTrackBarViewInfo
    {
        public CustomRangeTrackBarViewInfo(RepositoryItem item) : base(item)
        {
        }

        public override TrackBarObjectPainter GetTrackPainter()
        {
            return new SkinCustomRangeTrackBarObjectPainter(LookAndFeel);
        }
    }
}
