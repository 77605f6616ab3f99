/*
 * Extends the diagram select tool so its mouse handling can be switched off and its cursors forced
 * to an arrow. While Enabled is false, both overrides return this tool without running the base
 * logic. Because a bool field starts false, the tool does nothing until Enabled is set.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Syncfusion.Windows.Forms.Diagram;
namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
	public class CustomSelectTool : SelectTool
	{
		private bool useArrowCursor;
		private bool enabled;
		public bool UseArrowCursor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return useArrowCursor;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				useArrowCursor = value;
			}
		}
		public bool Enabled
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return enabled;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				enabled = value;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
		{
			if (!Enabled)
			{
				return this;
			}
			Tool tool = base.ProcessMouseMove(evtArgs);
			if (UseArrowCursor)
			{
				// Sets the cursors on the tool the base returned, which may be a different tool
				// taking over.
				tool.ToolCursor = Cursors.Arrow;
				tool.ActionCursor = Cursors.Arrow;
			}
			return tool;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override Tool PerformMove(MouseEventArgs evtArgs)
		{
			if (!Enabled)
			{
				return this;
			}
			// The cast requires the base to return a MoveTool.
			MoveTool toolBase = (MoveTool)base.PerformMove(evtArgs);
			toolBase.DragCopyOffset = float.MaxValue;
			return toolBase;
		}
	}
}
