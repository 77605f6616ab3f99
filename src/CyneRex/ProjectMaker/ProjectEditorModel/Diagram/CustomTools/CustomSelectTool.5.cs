using System.Windows.Forms;

using Syncfusion.Windows.Forms.Diagram;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{

	/// <summary>
	/// A select tool that can be switched off. While off, mouse moves and move starts return the
	/// tool itself and do nothing else. While on, it can force arrow cursors and gives the move
	/// tool a DragCopyOffset of float.MaxValue.
	/// </summary>
	public class CustomSelectTool : SelectTool
	{
		public bool UseArrowCursor { get; set; }

		public bool Enabled { get; set; }

		public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
		{
			if (!Enabled)
			{
				return this;
			}

			Tool tool = base.ProcessMouseMove(evtArgs);

			if (UseArrowCursor)
			{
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

			// The cast throws InvalidCastException if the base returns a non-null tool that is not
			// a MoveTool.
			MoveTool moveTool = (MoveTool)base.PerformMove(evtArgs);
			moveTool.DragCopyOffset = float.MaxValue;
			return moveTool;
		}
	}
}
