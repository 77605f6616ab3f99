/*
 * Swaps in a track painter that draws two colored bands under a range track bar's thumbs, reading
 * colors and thicknesses from the editor's repository item on each draw.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms.Design;

using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using System.Runtime.CompilerServices;

namespace ZenbeNor.AdditionalControls {
    public class CustomRangeTrackBarViewInfo : RangeTrackBarViewInfo {
		public CustomRangeTrackBarViewInfo(RepositoryItem item) : base(item) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override TrackBarObjectPainter GetTrackPainter() => new SkinCustomRangeTrackBarObjectPainter(LookAndFeel);
	}

	public class SkinCustomRangeTrackBarObjectPainter : SkinRangeTrackBarObjectPainter {
		public SkinCustomRangeTrackBarObjectPainter(ISkinProvider provider) : base(provider) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void DrawThumb(TrackBarObjectInfoArgs e) {
			RepositoryItemCustomRangeTrackBar repo = ((TrackBarViewInfo)e.ViewInfo).Item as RepositoryItemCustomRangeTrackBar;
			// An empty RangeTrackColor turns the custom bands off, leaving only the skin's default
			// thumb drawing.
			if (repo.RangeTrackColor == Color.Empty)
			{
				base.DrawThumb(e);
				return;
			}
			Rectangle rectangle = GetFilledRect(e);
			// Bands center one pixel below the filled area's midline: Y 10, Height 20 gives
			// centerY 21; thickness 6 puts the top band at Y 18, height 6.
			int centerY = rectangle.Y + rectangle.Height / 2 + 1;
			int halfThickness = repo.RangeTrackThickness / 2;
			Rectangle rt = new Rectangle(rectangle.X, centerY - halfThickness, rectangle.Width, repo.RangeTrackThickness);
			SolidBrush solidBrush = new SolidBrush(repo.RangeTrackColor);
			try
			{
				e.Graphics.FillRectangle(solidBrush, rt);
			}
			finally {
				if (solidBrush != null)
				{
					solidBrush.Dispose();
				}
			}
			// The second band starts 12 pixels below the top band's Y, using its own thickness and
			// color.
			Rectangle rt2 = new Rectangle(rectangle.X, centerY - halfThickness + 12, rectangle.Width, repo.RangeTrackThicknessBottom);
			SolidBrush solidBrush2 = new SolidBrush(repo.RangeTrackColorBottom);
			try
			{
				e.Graphics.FillRectangle(solidBrush2, rt2);
			}
			finally {
				if (solidBrush2 != null)
				{
					solidBrush2.Dispose();
				}
			}
			// Thumbs are drawn last so they sit on top of both bands.
			base.DrawThumb(e);
		}
	}
}
