using System;
using System.Diagnostics;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;
using CyneRex.ProjectMaker.ProjectEditorModel.Diagram.Components;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools;

/// <summary>
/// При обычном DiagramMoveTool при нажатии на функцию/действие и изменении его позиции
/// получалось разрывы с диаграммой
/// </summary>
public partial class CustomMoveTool : MoveTool
{
    /// <summary>
    /// Hold time, in milliseconds, after which an action block may be dragged without enough
    /// movement.
    /// </summary>
    private const int MilliSecondsForStartMoving = 200;
    private readonly Stopwatch stopwatch = new();
    private bool canMove;
    /// <summary>
    /// Cursor travel, in diagram points, that starts a drag before the hold time passes.
    /// </summary>
    public double DistanceForStartMoving { get; set; } = 13;

    /// <summary>
    ///     Start the stopwatch when a mouse button is pressed
    /// </summary>
    public override Tool ProcessMouseDown(MouseEventArgs evtArgs)
    {
        stopwatch.Start();
        return base.ProcessMouseDown(evtArgs);
    }

    /// <summary>
    ///     Reset the stopwatch when a mouse button is released
    /// </summary>
    public override Tool ProcessMouseUp(MouseEventArgs evtArgs)
    {
        stopwatch.Reset();
        return base.ProcessMouseUp(evtArgs);
    }

    /// <summary>
    ///     Перетаскивание выделенного действия начинается, если клавиша мыши нажата не меньше
    ///     MilliSecondsForStartMoving миллисекунд или курсор сдвинут не меньше чем на DistanceForStartMoving.
    /// </summary>
    public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
    {
        CurrentPoint = evtArgs.Location;
        // Only action blocks outside polyline mode are held back; other nodes move at once.
        if (!canMove && !PolylineMode && SelectedNode?.Tag is ActionComponent
            && stopwatch.ElapsedMilliseconds < MilliSecondsForStartMoving)
        {
            // Straight-line distance: a move of 5 and 12 gives 13, just enough to start.
            var dist = Math.Pow(StartPoint.X - CurrentPoint.X, 2) + Math.Pow(StartPoint.Y - CurrentPoint.Y, 2);
            if (Math.Sqrt(dist) < DistanceForStartMoving)
                return this;
        }

        // Once dragging starts, later moves skip the check until MoveNodes clears canMove.
        stopwatch.Stop();
        canMove = true;
        return base.ProcessMouseMove(evtArgs);
    }

    /// <summary>
    ///     Коллбек в случае успешного перетаскивания объекта. canMove обнуляется.
    /// </summary>
    protected override void MoveNodes()
    {
        // Clearing here makes the next drag wait for the hold time or distance again.
        canMove = false;
        base.MoveNodes();
    }
}
