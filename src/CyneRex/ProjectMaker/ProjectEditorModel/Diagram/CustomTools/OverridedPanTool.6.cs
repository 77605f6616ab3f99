/*
 * Pans a Syncfusion diagram view by dragging, keeping the view origin inside MaxRectangle. Mouse
 * down records the view origin and cursor position and decides whether a pan starts. Each later
 * move or release sets the origin from those recorded values plus the total cursor offset, so
 * steps do not accumulate. Release also ends the pan.
 */
using System.Windows.Forms;
using System.Drawing;

using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    public class OverridedPanTool : PanTool
    {
        private PointF startOrigin;
        private PointF startMouse;

        public RectangleF MaxRectangle { get; set; }
        public Syncfusion.Windows.Forms.Diagram.Controls.Diagram Diagram { get; set; }
        public bool LeftSpaceMove { get; set; }

        private PointF CheckInBounds(PointF point)
        {
            PointF result = point;
            if (!this.InAction) return result;
            float left, top, right, bottom, real_magnification;
            System.Drawing.Rectangle view_rect;
            real_magnification = this.Diagram.Magnification / 100f;
            view_rect = this.Diagram.View.ClientRectangle;
            left = startMouse.X + startOrigin.X * real_magnification - view_rect.Width / 2;
            right = startMouse.X + startOrigin.X * real_magnification + view_rect.Width / 2;
            top = startMouse.Y + startOrigin.Y * real_magnification - view_rect.Height / 2;
            bottom = startMouse.Y + startOrigin.Y * real_magnification + view_rect.Height / 2;
            if (left < right)
            {
                if (point.X < left) result.X = left;
                if (point.X > right) result.X = right;
            }
            else result.X = startMouse.X;
            if (top < bottom)
            {
                if (point.Y < top) result.Y = top;
                if (point.Y > bottom) result.Y = bottom;
            }
            else result.Y = startMouse.Y;
            return result;
        }

        private PointF CheckInBoundsX(PointF point)
        {
            float real_magnification = this.Diagram.View.Magnification / 100f;
            PointF getDeltaPoint = point;
            PointF degDeltaPoint = startOrigin;
            // The origin moves against the drag, scaled down by zoom. For example, at
            // magnification 200 (factor 2), a start origin of (100, 50) and a drag offset of (40,
            // -20) give (100 - 20, 50 + 10) = (80, 60).
            PointF deltaPoint = new PointF(degDeltaPoint.X - getDeltaPoint.X / real_magnification, degDeltaPoint.Y - getDeltaPoint.Y / real_magnification);
            // Each axis is clamped to MaxRectangle's edges independently, so a pan past a border
            // slides along it instead of stopping entirely.
            if (deltaPoint.X < MaxRectangle.Left) deltaPoint.X = MaxRectangle.Left;
            else if (deltaPoint.X > MaxRectangle.Right) deltaPoint.X = MaxRectangle.Right;
            PointF realPoint;
            if (deltaPoint.Y < MaxRectangle.Top)
                realPoint = new PointF(deltaPoint.X, MaxRectangle.Top);
            else if (deltaPoint.Y > MaxRectangle.Bottom)
                realPoint = new PointF(deltaPoint.X, MaxRectangle.Bottom);
            else
                realPoint = new PointF(deltaPoint.X, deltaPoint.Y);
            return realPoint;
        }

        public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
        {
            // Taken once per press, so every move measures its offset from the press point rather
            // than from the previous move.
            this.startOrigin = this.Diagram.View.Origin;
            startMouse = evtArgs.Location;
            // Because && binds tighter than ||, the middle button always pans, and the left button
            // pans only while LeftSpaceMove is set. Other buttons still record the start values
            // but leave InAction false.
            InAction = evtArgs.Button == MouseButtons.Middle
                || evtArgs.Button == MouseButtons.Left && LeftSpaceMove;
            return this as Tool;
        }

        public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
        {
            if (this.InAction)
            {
                this.Diagram.View.Origin = CheckInBoundsX(new PointF(evtArgs.X - startMouse.X, evtArgs.Y - startMouse.Y));
            }
            return this as Tool;
        }

        public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
        {
            if (this.InAction)
            {
                // The release position is applied once more before the pan ends, so the final
                // offset is not lost if no move event arrived at that point.
                this.Diagram.View.Origin = CheckInBoundsX(new PointF(evtArgs.X - startMouse.X, evtArgs.Y - startMouse.Y));
                this.InAction = false;
            }
            return this as Tool;
        }
    }
}
