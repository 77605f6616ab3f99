/*
 * Holds back the start of a drag for nodes tagged with an ActionComponent. For the first 200 ms
 * after mouse down, moves that stay closer to the start point than DistanceForStartMoving are
 * swallowed. Once a move passes that gate, all later moves go straight to the base tool. Mouse
 * down starts the timer and mouse up zeroes it. MoveNodes clears the flag so the gate applies
 * again.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;
using CyneRex.ProjectMaker.ProjectEditorModel.Diagram.Components;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools;

public class CustomMoveTool : MoveTool
{
    private readonly Stopwatch _stopwatch = new Stopwatch();
    /// <summary>
    /// Set once a move has passed the gate, so later moves skip the checks until MoveNodes clears
    /// it.
    /// </summary>
    private bool _included;

    internal bool ForceMoving;
    internal Node TargetNode;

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

        if (!_included && !ForceMoving && TargetNode?.Tag is ActionComponent && _stopwatch.ElapsedMilliseconds < 200)
        {
            // Euclidean distance from the start point: with DistanceForStartMoving at 5, a move
            // from (0,0) to (3,4) gives exactly 5 and is not held back.
            if (Math.Sqrt(Math.Pow(StartPoint.X - CurrentPoint.X, 2) + Math.Pow(StartPoint.Y - CurrentPoint.Y, 2)) <
                DistanceForStartMoving)
            {
                return this;
            }
        }

        _stopwatch.Stop();
        _included = true;
        return base.ProcessMouseMove(evtArgs);
    }

    protected override void MoveNodes()
    {
        _included = false;
        base.MoveNodes();
    }
}
