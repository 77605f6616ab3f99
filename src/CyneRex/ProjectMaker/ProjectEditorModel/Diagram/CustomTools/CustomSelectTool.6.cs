/*
 * Wraps the select tool with a switch that ignores mouse moves and drags while off, and an option
 * that forces an arrow cursor.
 */
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools;

public class CustomSelectTool : SelectTool
{
    public bool UseArrowCursor { get; set; } = false;
    public bool Enabled { get; set; } = true;

    public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
    {
        if (!Enabled)
        {
            return this;
        }

        Tool tool = base.ProcessMouseMove(evtArgs);

        if (UseArrowCursor)
        {
            // Both cursors are set on the returned tool, which may be a different tool than this
            // one.
            tool.ToolCursor = Cursors.Arrow;
            tool.ActionCursor = Cursors.Arrow;
        }

        return tool;
    }

    protected override Tool PerformMove(MouseEventArgs evtArgs)
    {
        if (!Enabled)
        {
            return this;
        }

        MoveTool moveTool = (MoveTool)base.PerformMove(evtArgs);
        moveTool.DragCopyOffset = float.MaxValue;
        return moveTool;
    }
}
