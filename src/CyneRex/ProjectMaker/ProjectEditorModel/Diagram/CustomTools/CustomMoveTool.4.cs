/*
 * Move tool for the diagram that filters out jitter right after a press. Mouse down starts a
 * stopwatch. For the first 200 ms after pressing an ActionComponent node, moves closer to the
 * start point than DistanceForStartMoving are swallowed. Once a move gets through, the check stays
 * off until MoveNodes clears _isMoving.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;
using CyneRex.ProjectMaker.ProjectEditorModel.Diagram.Components;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    /// <summary>
    /// Переопределяет MoveTool
    /// удаляет дребезг при mouseDown и !mouseMove
    /// </summary>
    public class CustomMoveTool : MoveTool
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private bool _isMoving;
        /// <summary>
        /// When true, every mouse move goes straight through without the distance and time check.
        /// </summary>
        internal bool SkipBounceFilter;
        internal Node PressedNode;

        public CustomMoveTool()
        {
            DefaultCursor = Cursors.Arrow;
        }

        public double DistanceForStartMoving { get; set; }

        public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
        {
            _stopwatch.Start();
            return base.ProcessMouseDown(evtArgs);
        }

        public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
        {
            _stopwatch.Reset();
            return base.ProcessMouseUp(evtArgs);
        }

        public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
        {
            CurrentPoint = evtArgs.Location;

            if (!_isMoving && !SkipBounceFilter)
            {
                var tag = PressedNode?.Tag;

                //если захват произошел с шиной, то 200 мс (евентов) не двигаем нода
                if (tag is ActionComponent && _stopwatch.ElapsedMilliseconds < 200)
                {
                    System.Drawing.Point stP = StartPoint;
                    // устойчивость к дребезгу
                    var simpleMoveDistance = Math.Pow((stP.X - CurrentPoint.X), 2) +
                                                   Math.Pow((stP.Y - CurrentPoint.Y), 2);
                    // With DistanceForStartMoving 5, a move from (10,10) to (13,14) is exactly 5
                    // away and passes, while (12,13) is about 3.6 away and is dropped.
                    if (Math.Sqrt(simpleMoveDistance) < DistanceForStartMoving)
                    {
                        // Returning this keeps the tool active and leaves the node where it was.
                        return this;
                    }
                }
            }

            // Stopping the clock and setting _isMoving lets later moves in this drag skip the
            // check.
            _stopwatch.Stop();
            _isMoving = true;
            return base.ProcessMouseMove(evtArgs);
        }

        protected override void MoveNodes()
        {
            // Clearing the flag turns the filter back on for the next press.
            _isMoving = false;
            base.MoveNodes();
        }
    }
}
