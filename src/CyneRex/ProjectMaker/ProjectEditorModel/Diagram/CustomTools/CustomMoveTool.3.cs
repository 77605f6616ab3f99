/*
 * Extends the Syncfusion diagram move tool so that a small, quick drag on an ActionComponent node
 * after an earlier node move is swallowed instead of moving it. A stopwatch runs from mouse down
 * and is zeroed on mouse up. MoveNodes clears a flag, which arms the check.
 */
using Syncfusion.Windows.Forms.Diagram;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CyneRex.ProjectMaker.ProjectEditorModel.Diagram.Components;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    public partial class CustomMoveTool : MoveTool
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// While true, ProcessMouseMove skips the distance and time gate; only MoveNodes sets it to
        /// false.
        /// </summary>
        private bool _isItMayBeADoubleClick = true;

        /// <summary>
        /// Euclidean distance from StartPoint below which an early drag is held back.
        /// </summary>
        public double DistanceForStartMoving { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
        {
            _stopwatch.Start();
            return base.ProcessMouseDown(evtArgs);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
        {
            _stopwatch.Reset();
            return base.ProcessMouseUp(evtArgs);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
        {
            Point startPoint;

            CurrentPoint = evtArgs.Location;

            if (!_isItMayBeADoubleClick && !_ignoreClickDelay && (_hitNode?.Tag is ActionComponent) && _stopwatch.ElapsedMilliseconds < 200)
            {
                startPoint = StartPoint;
                double xPow = Math.Pow(startPoint.X - CurrentPoint.X, 2);
                startPoint = StartPoint;
                int startY = startPoint.Y;
                startPoint = CurrentPoint;
                double yPow = Math.Pow(startY - startPoint.Y, 2);

                // From StartPoint (10,10) to (13,14) the distance is sqrt(9+16)=5, so with
                // DistanceForStartMoving 6 the move is swallowed by returning this without calling
                // the base tool.
                if (Math.Sqrt(xPow + yPow) < DistanceForStartMoving) return this;
            }

            // Stopping freezes the elapsed time until the next mouse up resets it. Setting the
            // flag disables the gate until MoveNodes clears it again.
            _stopwatch.Stop();
            _isItMayBeADoubleClick = true;
            return base.ProcessMouseMove(evtArgs);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void MoveNodes()
        {
            _isItMayBeADoubleClick = false;
            base.MoveNodes();
        }
    }
}
