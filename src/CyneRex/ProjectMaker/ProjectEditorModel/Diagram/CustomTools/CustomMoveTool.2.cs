/*
 * Holds back dragging of an action component until the press has lasted 200 ms or the pointer has
 * moved DistanceForStartMoving away. A press starts the timer and a release resets it. Once a move
 * passes the gate, allowToMove lets later moves through unchecked, and MoveNodes clears it again
 * for the next drag.
 */
using DevExpress.LookAndFeel;
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;
using CyneRex.ProjectMaker.ProjectEditorModel.Diagram.Components;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    public partial class CustomMoveTool : MoveTool
    {
        public double DistanceForStartMoving { get; set; } = 12.0;
        #region Methods
        public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
        {
            stopwatch.Start();
            return base.ProcessMouseDown(evtArgs);
        }
        public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
        {
            stopwatch.Reset();
            return base.ProcessMouseUp(evtArgs);
        }

        public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
        {
            CurrentPoint = evtArgs.Location;
            if (!allowToMove && !moveWithoutDelay)
            {
                // Distance is Euclidean: from (0,0) to (6,8) it is 10, under the default 12, so
                // within 200 ms that move is swallowed by returning this.
                if (pressedNode?.Tag is ActionComponent && stopwatch.ElapsedMilliseconds < 200)
                    if (Math.Sqrt(Math.Pow(StartPoint.X - CurrentPoint.X, 2) + Math.Pow(StartPoint.Y - CurrentPoint.Y, 2)) < DistanceForStartMoving)
                        return this;
            }
            stopwatch.Stop();
            allowToMove = true;
            return base.ProcessMouseMove(evtArgs);
        }

        protected override void MoveNodes() 
        {
            allowToMove = false;
            base.MoveNodes();
        }
        #endregion
    }
}
