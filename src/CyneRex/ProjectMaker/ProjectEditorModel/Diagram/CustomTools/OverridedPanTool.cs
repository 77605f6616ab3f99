/*
 * Pans a Syncfusion diagram view by dragging with the middle button, or with the left button when
 * LeftSpaceMove is set, and keeps the view origin inside MaxRectangle. Mouse down records the view
 * origin and cursor point at the press. Move and up rebuild the origin from the total cursor
 * offset since that press, scaled by magnification, then clamp each axis. Mouse up also ends the
 * drag.
 */
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    /// <summary>
    ///     Данный класс является переопределением инструмента Pan от компании Syncfusion,
    ///     обеспечивающего фунциональность перемещения рабочего поля Diagram.
    ///     В данном варианте исправлен баг с "вылетающим" полотном при зуме, в который нельзя вернуться (краевой случай,
    ///     появляющийся на больших масштабах).
    /// </summary>
    public class OverridedPanTool : PanTool
    {
        private PointF lastOrigin;
        private PointF lastDest;

        public RectangleF MaxRectangle { get; set; }

        /// <summary>
        /// Must be assigned before any mouse event, because mouse down always reads Diagram.View.
        /// </summary>
        public Syncfusion.Windows.Forms.Diagram.Controls.Diagram Diagram { get; set; }

        public bool LeftSpaceMove { get; set; }

        public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
        {
            lastOrigin = Diagram.View.Origin;
            lastDest = evtArgs.Location;
            // && binds tighter than ||, so a middle press always starts a drag, and a left press
            // starts one only when LeftSpaceMove is true.
            InAction = evtArgs.Button == MouseButtons.Middle ||
                       evtArgs.Button == MouseButtons.Left && LeftSpaceMove;
            return this;
        }

        public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
        {
            if (InAction)
                Diagram.View.Origin = GetRectInMaximalBoundsFromLastOriginAndDest(evtArgs.X - lastDest.X,
                    evtArgs.Y - lastDest.Y);
            return this;
        }

        public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
        {
            if (InAction)
            {
                Diagram.View.Origin = GetRectInMaximalBoundsFromLastOriginAndDest(evtArgs.X - lastDest.X,
                    evtArgs.Y - lastDest.Y);
                InAction = false;
            }

            return this;
        }

        /// <summary>
        /// The offset is measured from the press point rather than from the last move, so each move
        /// recomputes the origin instead of adding steps. Example: at 200% magnification, a
        /// 100-pixel drag to the right moves the origin 50 units left.
        /// </summary>
        private PointF GetRectInMaximalBoundsFromLastOriginAndDest(float dx, float dy)
        {
            var scale = Diagram.View.Magnification / 100f;
            var dest = lastOrigin.X - dx / scale;
            if (dest < MaxRectangle.Left)
                dest = MaxRectangle.Left;
            else if (dest > MaxRectangle.Right)
                dest = MaxRectangle.Right;
            // Y is clamped the same way as X: a value below Top becomes Top, and a value above
            // Bottom becomes Bottom.
            var destY = lastOrigin.Y - dy / scale;
            return new PointF(dest, destY >= MaxRectangle.Top
                ? destY <= MaxRectangle.Bottom
                    ? destY
                    : MaxRectangle.Bottom
                : MaxRectangle.Top);
        }
    }
}
