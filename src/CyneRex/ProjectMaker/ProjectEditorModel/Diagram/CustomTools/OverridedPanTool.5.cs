/*
 * Pans a Syncfusion diagram while dragging with the middle button, or the left button when
 * LeftSpaceMove is set, keeping the view origin inside MaxRectangle. Mouse down records the
 * starting origin and cursor. Each move and the release recompute the origin from those starting
 * values rather than incrementally.
 */
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
	public class OverridedPanTool : PanTool
	{
		private PointF startPanPoint;
		private PointF startMousePoint;

		public RectangleF MaxRectangle { get; set; }

		public Syncfusion.Windows.Forms.Diagram.Controls.Diagram Diagram { get; set; }

		public bool LeftSpaceMove { get; set; }

		public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
		{
			this.startPanPoint = Diagram.View.Origin;
			this.startMousePoint = evtArgs.Location;
			// Any other button leaves InAction false, so the later move and release do nothing.
			this.InAction = evtArgs.Button == MouseButtons.Middle || (evtArgs.Button == MouseButtons.Left && LeftSpaceMove);
			return this;

		}

		public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
		{
			if (InAction)
			{
				Diagram.View.Origin = this.CalcOrigin(evtArgs.X - this.startMousePoint.X, evtArgs.Y - this.startMousePoint.Y);
			}

			return this;

		}

		public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
		{
			if (InAction)
			{
				Diagram.View.Origin = CalcOrigin(evtArgs.X - this.startMousePoint.X, evtArgs.Y - this.startMousePoint.Y);
				this.InAction = false;
			}

			return this;

		}

		#region Calculate
		PointF CalcOrigin(float offsetX, float offsetY)
		{
			float magnification = Diagram.View.Magnification / 100f;

			// The pixel offset is divided by magnification to give diagram units and subtracted so
			// content follows the cursor; at 200% a 100-pixel drag right moves the origin 50 units
			// left.
			float minPosX = startPanPoint.X - offsetX / magnification;
			float minPosY = startPanPoint.Y - offsetY / magnification;

			return new PointF(
				MaxRectangle.Left > minPosX ? MaxRectangle.Left : minPosX > MaxRectangle.Right ? MaxRectangle.Right : minPosX,
				MaxRectangle.Top > minPosY ? MaxRectangle.Top : minPosY > MaxRectangle.Bottom ? MaxRectangle.Bottom : minPosY);

		}
		#endregion
	}
}
