using System;
using Syncfusion.Windows.Forms.Diagram;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using CyneRex.ProjectMaker.ProjectEditorModel.Diagram.Components;


namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    /// <summary>
    /// The custom tool for moving diagram nodes around while dragging the mouse.
    /// </summary>
    public class CustomMoveTool : Syncfusion.Windows.Forms.Diagram.MoveTool
    {
        private Stopwatch timeclick = new Stopwatch();
        private bool movingStarted;
        internal bool ignoreMoveThreshold;
        internal Node focusedNode;

        public double DistanceForStartMoving
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set;
        }


        /// <summary>
        /// Processes a mouse down action for diagram nodes.
        /// </summary>
        /// <param name="evtArgs"></param>
        public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
        {
            timeclick.Start();
            return base.ProcessMouseDown(evtArgs);
        }
        /// <summary>
        /// Processes a mouse up action for diagram nodes.
        /// </summary>
        /// <param name="evtArgs"></param>
        public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
        {
            // Reset zeroes the clock so the next press starts timing from 0.
            timeclick.Reset();
            return base.ProcessMouseUp(evtArgs);
        }
        /// <summary>
        /// Processes a mouse move action for diagram nodes.
        /// </summary>
        /// <param name="evtArgs"></param>
        public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
        {
            CurrentPoint = evtArgs.Location;
            if (!movingStarted && !ignoreMoveThreshold)
            {
                Node node = focusedNode;
                // Only action blocks are held back, and only within 200 ms of mouse down; later
                // moves drag at once whatever the distance.
                if (node?.Tag is ActionComponent && timeclick.ElapsedMilliseconds < 200)
                {
                    Point ptStart = StartPoint;
                    // Straight-line distance from the press point: a start of (10,10) and current
                    // (13,14) gives 5, so with a threshold of 8 nothing moves yet.
                    if (Math.Sqrt(Math.Pow(ptStart.X - CurrentPoint.X, 2) + Math.Pow(ptStart.Y - CurrentPoint.Y, 2)) < DistanceForStartMoving)
                    {
                        // Returning this tool keeps the drag pending without passing the move to
                        // the base tool.
                        return this;
                    }
                }
            }
            // Stopping the clock freezes the elapsed time once moving has begun.
            timeclick.Stop();
            // Later moves skip the threshold check until MoveNodes clears this flag.
            movingStarted = true;
            return base.ProcessMouseMove(evtArgs);
        }
        protected override void MoveNodes()
        {
            // Clearing the flag means the next drag must pass the hold-or-distance check again.
            movingStarted = false;
            base.MoveNodes();
        }

    }
}
