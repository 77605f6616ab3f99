/*
 * Gates the diagram select tool behind Enabled, which starts false, so while it is off, mouse
 * moves and move starts return this tool unchanged. While it is on, moves go to the base tool,
 * which gets arrow cursors if UseArrowCursor is set, and a started move tool has DragCopyOffset
 * pushed to float.MaxValue.
 */
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Diagram;
using CyneRex.ProjectMaker.ProjectEditorModel.Diagram.Components;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
	/// <summary>
	/// Класс необходим для перера курсора и прекращения перемещения объектов на диаграмме редактора проекта 
	/// </summary>
	public class CustomSelectTool : SelectTool
	{
		bool enabled;

		public bool UseArrowCursor { get; set; } = true;
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}
		
		public override Tool ProcessMouseMove(System.Windows.Forms.MouseEventArgs evtArgs)
		{
			if (Enabled)
			{
				Tool tool = base.ProcessMouseMove(evtArgs);
				if (UseArrowCursor)
				{
					tool.ToolCursor = Cursors.Arrow;
					tool.ActionCursor = Cursors.Arrow;
				}
				return tool;
			}
			else
			{
				return this;
			}
		}

		protected override Tool PerformMove(System.Windows.Forms.MouseEventArgs evtArgs)
		{
			if (!Enabled) return this;
			MoveTool tool = (MoveTool)base.PerformMove(evtArgs);
			tool.DragCopyOffset = float.MaxValue;
			return tool;
		}
	}
}
