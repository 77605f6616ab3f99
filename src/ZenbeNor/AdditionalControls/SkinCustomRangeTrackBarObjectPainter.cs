/*
 * Paints range track bar thumbs over two extra colored bands when the item sets RangeTrackColor.
 * Both bands span the width of the rectangle from GetFilledRect, and the thumbs are drawn on top
 * by the base painter.
 */
namespace ZenbeNor.AdditionalControls
{
    using DevExpress.Skins;
    using DevExpress.Utils.Drawing;
    using DevExpress.XtraEditors.Drawing;
    using DevExpress.XtraEditors.ViewInfo;
    using System.Drawing;

    public class SkinCustomRangeTrackBarObjectPainter : SkinRangeTrackBarObjectPainter
    {
        public override void DrawThumb(TrackBarObjectInfoArgs e)
        {
            RepositoryItemCustomRangeTrackBar repositoryItemCustomRangeTrackBar = (e.ViewInfo as TrackBarViewInfo).Item as RepositoryItemCustomRangeTrackBar;
            // An empty color turns the bands off, so only the base thumbs are drawn.
            if (repositoryItemCustomRangeTrackBar.RangeTrackColor == Color.Empty)
            {
                base.DrawThumb(e);
                return;
            }

            // вычислить высоту заполненной части шкалы прогресса
            Rectangle filledRect = GetFilledRect(e);

            // The band is centred one pixel below the rectangle's midpoint: Y 10 and Height 20
            // give 21.
            int middleLine = filledRect.Y + filledRect.Height / 2 + 1;

            // Integer division: a thickness of 5 gives 2, so the band covers rows 19 to 23.
            int halfThickness = repositoryItemCustomRangeTrackBar.RangeTrackThickness / 2;

            Rectangle grayRect = new Rectangle(filledRect.X, middleLine - halfThickness, filledRect.Width, repositoryItemCustomRangeTrackBar.RangeTrackThickness);
            using (SolidBrush solidBrush = new SolidBrush(repositoryItemCustomRangeTrackBar.RangeTrackColor))
                e.Graphics.FillRectangle(solidBrush, grayRect);

            // The second band starts 12 pixels below the first band's top, whatever the first
            // band's thickness.
            var grayRect2 = new Rectangle(filledRect.X, middleLine - halfThickness + 12, filledRect.Width, repositoryItemCustomRangeTrackBar.RangeTrackThicknessBottom);
            using (SolidBrush solidBrush = new SolidBrush(repositoryItemCustomRangeTrackBar.RangeTrackColorBottom))
                e.Graphics.FillRectangle(solidBrush, grayRect2);

            // The thumbs are drawn last so they cover the bands.
            base.DrawThumb(e);
        }
    }
}
