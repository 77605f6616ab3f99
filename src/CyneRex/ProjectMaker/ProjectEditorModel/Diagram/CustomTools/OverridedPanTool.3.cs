/*
 * Pans the diagram view by dragging while keeping the view origin inside MaxRectangle. A mouse
 * press stores the current origin and the press point, and starts panning only for the middle
 * button, or for the left button when LeftSpaceMove is set. Each move, and the release, sets the
 * origin from that stored state through ClampOrigin, and the release ends panning. Diagram and
 * MaxRectangle must be set before mouse events arrive.
 */
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;
using CyneRex.ProjectMaker.ProjectEditorModel.Diagram.PropertyGrid;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
	public class OverridedPanTool : Syncfusion.Windows.Forms.Diagram.PanTool
	{
		public RectangleF MaxRectangle { get; set; }
		public Syncfusion.Windows.Forms.Diagram.Controls.Diagram Diagram { get; set; }
		public bool LeftSpaceMove { get; set; } = false;

		private PointF cachedOrigin;
		private PointF diagramStartPoint;

		private PointF Clamp(PointF diagramCurrentPoint)
		{
			PointF result = diagramCurrentPoint;
			if (base.InAction)
			{
				PointF virtualCurrent = diagramCurrentPoint;
				float scale = Diagram.Magnification / 100f;
				Rectangle client = Diagram.View.ClientRectangle;
				var bounds = Diagram.Model.Bounds;
				// The box is client-sized and centred on the press point shifted by the scaled
				// cached origin; on an axis where it has no width, the result stays at the press
				// point.
				float virtualLeft = diagramStartPoint.X + cachedOrigin.X * scale - client.Width / 2, virtualRight = diagramStartPoint.X + cachedOrigin.X * scale + client.Width / 2, virtualTop = diagramStartPoint.Y + cachedOrigin.Y * scale - client.Height / 2, virtualBottom = diagramStartPoint.Y + cachedOrigin.Y * scale + client.Height / 2;
				if (virtualLeft < virtualRight)
				{
					if (virtualCurrent.X < virtualLeft)
						result.X = virtualLeft;
					if (virtualCurrent.X > virtualRight)
						result.X = virtualRight;
				}
				else
				{
					result.X = diagramStartPoint.X;
				}
				if (virtualTop < virtualBottom)
				{
					if (virtualCurrent.Y < virtualTop)
						result.Y = virtualTop;
					if (virtualCurrent.Y > virtualBottom)
						result.Y = virtualBottom;
				}
				else
				{
					result.Y = diagramStartPoint.Y;
				}
			}
			return result;
		}

		private PointF ClampOrigin(float offsetX, float offsetY)
		{
			float scale = Diagram.View.Magnification / 100f;
			// Pixel offsets become diagram units by dividing by the zoom; for example, at
			// magnification 200 (scale 2) a 40 px drag right moves the origin 20 units left of the
			// cached origin.
			float originX = cachedOrigin.X - offsetX / scale;
			float originY = cachedOrigin.Y - offsetY / scale;
			float xClampedPdiagramCurrentPoint, yClampedPdiagramCurrentPoint;
			// Each axis is clamped on its own, so hitting one edge still lets the other axis pan.
			if (originX < MaxRectangle.Left)
				xClampedPdiagramCurrentPoint = MaxRectangle.Left;
			else
			{
				if (originX > MaxRectangle.Right)
					xClampedPdiagramCurrentPoint = MaxRectangle.Right;
				else
					xClampedPdiagramCurrentPoint = originX;
			}
			if (originY < MaxRectangle.Top)
				yClampedPdiagramCurrentPoint = MaxRectangle.Top;
			else
			{
				if (originY > MaxRectangle.Bottom)
					yClampedPdiagramCurrentPoint = MaxRectangle.Bottom;
				else
					yClampedPdiagramCurrentPoint = originY;
			}
			return new PointF(xClampedPdiagramCurrentPoint, yClampedPdiagramCurrentPoint);
		}

		public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
		{
			// Moves are measured from this stored origin rather than added up step by step, so no
			// rounding drift builds up during a drag.
			cachedOrigin = Diagram.View.Origin;
			diagramStartPoint = evtArgs.Location;
			// Any other button leaves InAction false, so the move and release handlers leave the
			// origin unchanged.
			InAction = evtArgs.Button == MouseButtons.Middle || (evtArgs.Button == MouseButtons.Left && LeftSpaceMove);
			return this;
		}
		public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
		{
			if (InAction)
				Diagram.View.Origin = ClampOrigin(evtArgs.X - diagramStartPoint.X, evtArgs.Y - diagramStartPoint.Y);
			return this;
		}


		// Переопределение отпускания клавиши мыши
		public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
		{
			if (InAction)
			{
				Diagram.View.Origin = ClampOrigin(evtArgs.X - diagramStartPoint.X, evtArgs.Y - diagramStartPoint.Y);
			}
			// Cleared even when no pan was active, so the next drag always starts from a fresh
			// mouse press.
			InAction = false;
			return this;
		}

	}
}
