using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    /// <summary>
    /// Pan tool that moves the view origin by the drag distance, scaled by magnification and
    /// clamped to MaxRectangle. Only drags started with the middle button, or the left button when
    /// LeftSpaceMove is set, are acted on.
    /// </summary>
    public class OverridedPanTool : PanTool
    {
        private PointF downOrigin;
        private PointF downLocation;

        public RectangleF MaxRectangle { get; set; }
        public Syncfusion.Windows.Forms.Diagram.Controls.Diagram Diagram { get; set; }
        public bool LeftSpaceMove { get; set; }
        /// <summary>
        /// Clamps a screen point to within half the client width and height of the press point. The
        /// press point is offset by the origin scaled by magnification. Outside a drag, the point
        /// is returned unchanged.
        /// </summary>
        private PointF DownPoint(PointF a)
        {
            PointF b;
            PointF F, d, f;
            float c;
            Rectangle e;
            float g;
            float g_;
            float j;
            float k;

            b = a;
            if (InAction)
            {
                F = a;
                d = downLocation;
                f = downOrigin;
                c = Diagram.Magnification / 100f;
                e = Diagram.View.ClientRectangle;
                g = d.X + f.X * c - (e.Width / 2);
                g_ = d.X + f.X * c + (e.Width / 2);
                j = d.Y + f.Y * c - (e.Height / 2);
                k = d.Y + f.Y * c + (e.Height / 2);
                // A zero-width client area makes the bounds equal, so the press location is used
                // instead.
                if (g < g_)
                {
                    if (F.X < g)
                    {
                        b.X = g;
                    }
                    else if (F.X > g_)
                    {
                        b.X = g_;
                    }
                }
                else
                {
                    b.X = d.X;
                }
                if (j < k)
                {
                    if (F.Y < j)
                    {
                        b.Y = j;
                    }
                    else if (F.Y > k)
                    {
                        b.Y = k;
                    }
                }
                else
                {
                    b.Y = d.Y;
                }
            }

            return b;
        }

        public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
        {
            // Origin and location are captured before InAction is set, so later moves always
            // measure from this press.
            downOrigin = Diagram.View.Origin;
            downLocation = evtArgs.Location;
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
                // The final move is applied again on release, so the view ends at the release
                // position even when no move event preceded it.
                Diagram.View.Origin = ProcessPoint(evtArgs.X - downLocation.X, evtArgs.Y - downLocation.Y);

                InAction = false;
            }

            return this;
        }

        /// <summary>
        /// Converts a screen drag in pixels to diagram units and subtracts it from the origin at
        /// press time. For example, at 200% magnification a 50-pixel drag moves the origin by 25
        /// units. Each axis is clamped to MaxRectangle separately.
        /// </summary>
        private PointF ProcessPoint(float a, float b)
        {
            // A magnification of zero makes the divisions below produce infinity or NaN.
            var c = Diagram.View.Magnification / 100f;
            float g, h;
            if (downOrigin.X - (a / c) < MaxRectangle.Left)
            {
                g = MaxRectangle.Left;
            }
            else if (downOrigin.X - (a / c) > MaxRectangle.Right)
            {
                g = MaxRectangle.Right;
            }
            else
            {
                g = downOrigin.X - (a / c);
            }
            if (downOrigin.Y - (b / c) < MaxRectangle.Top)
            {
                h = MaxRectangle.Top;
            }
            else if (downOrigin.Y - (b / c) > MaxRectangle.Bottom)
            {
                h = MaxRectangle.Bottom;
            }
            else
            {
                h = downOrigin.Y - (b / c);
            }
            return new PointF(g, h);
        }
    }
}
