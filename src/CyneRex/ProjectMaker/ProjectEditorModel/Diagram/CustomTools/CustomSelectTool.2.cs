/*
 * Select tool that can be switched off through Enabled, which starts false. While it is off, moves
 * and drags return the tool itself. When it is on and UseArrowCursor is set, moves force an arrow
 * cursor.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;


namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    public class CustomSelectTool : SelectTool
    {
        public bool UseArrowCursor { get; set; } = true;
        public bool Enabled { get; set; }

        public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
        {
            if (!Enabled)
                return this;
            var tool = base.ProcessMouseMove(evtArgs);
            if (UseArrowCursor)
            {
                tool.ToolCursor = Cursors.Arrow;
                tool.ActionCursor = System.Windows.Forms.Cursors.Arrow;
            }
            return tool;
        }

        protected override Tool PerformMove(MouseEventArgs evtArgs)
        {
            if (!Enabled)
                return this;
            // The cast requires the base to return a MoveTool; any other type throws
            // InvalidCastException.
            var tool = (MoveTool)base.PerformMove(evtArgs);
            tool.DragCopyOffset = float.MaxValue;
            return tool;
        }
    }
}
