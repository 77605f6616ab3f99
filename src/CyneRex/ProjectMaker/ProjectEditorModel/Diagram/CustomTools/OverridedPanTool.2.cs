/*
 * Pans a Syncfusion diagram view by dragging. A press records the view origin and cursor location,
 * and arms panning only for the middle button, or for the left button when LeftSpaceMove is set.
 * Each move and the release turn the cursor's offset from that press into a new origin through
 * ProcessPoint, which scales by magnification and clamps to MaxRectangle. Diagram must be assigned
 * before the first mouse event, and a press must come before the moves it governs.
 */
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    public class OverridedPanTool : PanTool
    {
        /// <summary>
        /// Snapshot taken at each press; every later origin is computed from it rather than from
        /// the previous move, so per-move rounding does not build up.
        /// </summary>
        private PointF downOrigin;
        private PointF downLocation;

        /// <summary>
        /// Bounds that the panned origin is held within on each axis.
        /// </summary>
        public RectangleF MaxRectangle { get; set; }
        public Syncfusion.Windows.Forms.Diagram.Controls.Diagram Diagram { get; set; }
        public bool LeftSpaceMove { get; set; }
        private PointF DownPoint(PointF point)
        {
            PointF result;
            PointF location, origin;
            float scale;
            Rectangle client;
            float left;
            float right;
            float top;
            float bottom;

            result = point;
            if (InAction)
            {
                location = downLocation;
                origin = downOrigin;
                scale = Diagram.Magnification / 100f;
                client = Diagram.View.ClientRectangle;
                left = location.X + origin.X * scale - (client.Width / 2);
                right = location.X + origin.X * scale + (client.Width / 2);
                top = location.Y + origin.Y * scale - (client.Height / 2);
                bottom = location.Y + origin.Y * scale + (client.Height / 2);
                if (left < right)
                {
                    if (point.X < left)
                    {
                        result.X = left;
                    }
                    else if (point.X > right)
                    {
                        result.X = right;
                    }
                }
                else
                {
                    result.X = location.X;
                }
                if (top < bottom)
                {
                    if (point.Y < top)
                    {
                        result.Y = top;
                    }
                    else if (point.Y > bottom)
                    {
                        result.Y = bottom;
                    }
                }
                else
                {
                    result.Y = location.Y;
                }
            }

            return result;
        }

        public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
        {
            downOrigin = Diagram.View.Origin;
            downLocation = evtArgs.Location;
            // Other buttons leave InAction false, so moves and the release do nothing until the
            // next qualifying press.
            InAction = (evtArgs.Button == MouseButtons.Middle || (evtArgs.Button == MouseButtons.Left && LeftSpaceMove));
            return this;
        }

        public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
        {
            if (InAction)
            {
                Diagram.View.Origin = ProcessPoint(evtArgs.X - downLocation.X, evtArgs.Y - downLocation.Y);
            }

            return this;
        }

        public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
        {
            if (InAction)
            {
                Diagram.View.Origin = ProcessPoint(evtArgs.X - downLocation.X, evtArgs.Y - downLocation.Y);

                // Clearing here stops later mouse moves from panning until another qualifying
                // press.
                InAction = false;
            }

            return this;
        }

        /// <summary>
        /// Dragging right moves the origin left, so content follows the cursor, and screen pixels
        /// become diagram units by dividing by magnification over 100. For example, at 200 percent
        /// with downOrigin.X 100 and dx 40, x is 100 - 40 / 2 = 80, then raised to 90 if
        /// MaxRectangle.Left is 90.
        /// </summary>
        private PointF ProcessPoint(float dx, float dy)
        {
            var scale = Diagram.View.Magnification / 100f;
            float x, y;
            if (downOrigin.X - (dx / scale) < MaxRectangle.Left)
            {
                x = MaxRectangle.Left;
            }
            else if (downOrigin.X - (dx / scale) > MaxRectangle.Right)
            {
                x = MaxRectangle.Right;
            }
            else
            {
                x = downOrigin.X - (dx / scale);
            }
            if (downOrigin.Y - (dy / scale) < MaxRectangle.Top)
            {
                y = MaxRectangle.Top;
            }
            else if (downOrigin.Y - (dy / scale) > MaxRectangle.Bottom)
            {
                y = MaxRectangle.Bottom;
            }
            else
            {
                y = downOrigin.Y - (dy / scale);
            }
            return new PointF(x, y);
        }
    }
}
