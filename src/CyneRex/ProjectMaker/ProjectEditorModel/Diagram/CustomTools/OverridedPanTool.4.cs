/*
 * Replaces the diagram pan tool with one that drags the view origin while the middle button is
 * held, or the left button when LeftSpaceMove is set. Mouse down records the starting origin and
 * cursor position; each move and the release then compute the origin from the cursor's total
 * offset since the press, scaled by the view magnification and clamped to MaxRectangle. Diagram
 * must be set before any mouse event reaches the tool.
 */
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    public class OverridedPanTool : PanTool
    {
        /// <summary>
        /// Origin and cursor location captured at mouse down; each later position is measured from
        /// these rather than from the previous move.
        /// </summary>
        private PointF originDown;
        private PointF mouseDown;

        /// <summary>
        /// Bounds for the origin, in the same units as the view origin; a default empty rectangle
        /// pins the origin at (0,0).
        /// </summary>
        public RectangleF MaxRectangle { get; set; }
        public Syncfusion.Windows.Forms.Diagram.Controls.Diagram Diagram { get; set; }
        public bool LeftSpaceMove { get; set; }

        private PointF CheckOrigin(PointF currentOrigin)
        {
            PointF origin = currentOrigin;
            if (!InAction) return origin;
            float scale = Diagram.Magnification/ 100f;
            Rectangle clientRectangle = Diagram.View.ClientRectangle;
            float xMin = mouseDown.X + originDown.X * scale - clientRectangle.Width / 2;
            float xMax = mouseDown.X + originDown.X * scale + clientRectangle.Width / 2;
            float yMin = mouseDown.Y + originDown.Y * scale - clientRectangle.Height / 2;
            float yMax = mouseDown.Y + originDown.Y * scale + clientRectangle.Height / 2;
            if (xMin < xMax)
            {
                if (currentOrigin.X < xMin) origin.X = xMin;
                if (currentOrigin.X > xMax)
                    origin.X = xMax;
            }
            else
            {
                origin.X = mouseDown.X;
            }
            if (yMin < yMax)
            {
                if (currentOrigin.Y < yMin)
                    origin.Y = yMin;
                if (currentOrigin.Y > yMax)
                    origin.Y = yMax;
            }
            else
            {
                origin.Y = mouseDown.Y;
            }

            return origin;
        }

        /// <summary>
        /// Turns a pixel drag into origin units by dividing by magnification/100, subtracting so
        /// the content follows the cursor. Example: origin (100,50) and a drag of (+40,-20) at 200%
        /// give (80,60) before clamping.
        /// </summary>
        private PointF GetBoundedOrigin(float deltaX, float deltaY)
        {
            float scale = Diagram.View.Magnification / 100f;
            float x = originDown.X - deltaX / scale;
            float y = originDown.Y - deltaY / scale;
            RectangleF bounds = MaxRectangle;
            float resultX = x < bounds.Left ? bounds.Left : (x > bounds.Right ? bounds.Right : x);
            float resultY = y < bounds.Top ? bounds.Top : (y > bounds.Bottom ? bounds.Bottom : y);
            return new PointF(resultX, resultY);
        }

        public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
        {
           
            originDown = Diagram.View.Origin;
            mouseDown = evtArgs.Location;
            // Any other button leaves InAction false, so move and up do nothing until the next
            // qualifying press, though the origin and cursor are still recorded.
            InAction = evtArgs.Button == MouseButtons.Middle || (evtArgs.Button == MouseButtons.Left&&LeftSpaceMove);
            return this;
        }

        public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
        {
            if (InAction)
            {
                Diagram.View.Origin = GetBoundedOrigin(evtArgs.X - mouseDown.X, evtArgs.Y - mouseDown.Y);
            }
            return this;
        }

        public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
        {
            if (InAction)
            {
                // The release applies the final position once more before ending the drag, so the
                // origin matches where the button was let go.
                Diagram.View.Origin = (
                        GetBoundedOrigin(evtArgs.X - mouseDown.X, evtArgs.Y - mouseDown.Y)
                    );
                InAction = false;
            }
            return this;
        }
    }
}
