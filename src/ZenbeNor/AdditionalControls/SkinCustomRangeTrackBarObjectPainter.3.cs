/*
 * Skin painter for the range track bar that, when RangeTrackColor is set, paints two colored bands
 * over the filled span before drawing the thumbs.
 */
using DevExpress.Skins;
using DevExpress.XtraEditors.Drawing;
using System.Drawing;

namespace ZenbeNor.AdditionalControls
{
  public class SkinCustomRangeTrackBarObjectPainter : SkinRangeTrackBarObjectPainter
  {
    public SkinCustomRangeTrackBarObjectPainter(ISkinProvider provider) : base(provider)
    {
    }

    public override void DrawThumb(TrackBarObjectInfoArgs e)
    {
      var trackControl = e.ViewInfo.Item as RepositoryItemCustomRangeTrackBar;
      if (trackControl.RangeTrackColor == Color.Empty)
      {
        base.DrawThumb(e);
        return;
      }

      var filled = GetFilledRect(e);
      // The top band is centered one pixel below the filled span's middle: Y 10, Height 20 and
      // thickness 6 give top 21 and a band Y of 18.
      var top = filled.Y + filled.Height / 2 + 1;
      var trackThickness = trackControl.RangeTrackThickness / 2;

      var rectTop = new Rectangle(filled.X, top - trackThickness, filled.Width, trackControl.RangeTrackThickness);

      var brushTopTrackColor = new SolidBrush(trackControl.RangeTrackColor);
      try
      {
        e.Graphics.FillRectangle(brushTopTrackColor, rectTop);
      }
      finally
      {
        brushTopTrackColor?.Dispose();
      }

      // The bottom band starts 12 pixels below the top band, with its own color and thickness.
      var rectBottom = new Rectangle(filled.X, top - trackThickness + 12, filled.Width, trackControl.RangeTrackThicknessBottom);

      var brushBottomTrackColor = new SolidBrush(trackControl.RangeTrackColorBottom);
      try
      {
        e.Graphics.FillRectangle(brushBottomTrackColor, rectBottom);
      }
      finally
      {
        brushBottomTrackColor?.Dispose();
      }

      // The thumbs are drawn last so they sit over both bands.
      base.DrawThumb(e);
    }
  }
}
