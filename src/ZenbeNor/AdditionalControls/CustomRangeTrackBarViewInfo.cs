/*
 * Supplies a range track bar view info whose track painter is the skin-based custom painter,
 * created anew on each call with the current look and feel.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;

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
