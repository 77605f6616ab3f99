/*
 * Adjusts the Syncfusion diagram selection tool with two switches. While Enabled is false, mouse
 * moves and drag starts return this tool, so no other tool takes over. UseArrowCursor forces arrow
 * cursors on whatever tool the base mouse-move handling returns.
 */
using Syncfusion.Windows.Forms.Diagram;
using System.Windows.Forms;
using CyneRex.ProjectMaker.ProjectEditorModel.Diagram.Components;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    /// <summary>
    /// The custom tool for selecting diagram nodes.
    /// </summary>
    public class CustomSelectTool : SelectTool
    {
        public bool UseArrowCursor
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set;
        } = true;
        public bool Enabled
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set;
        } = true;

        /// <summary>
        /// Processes a mouse move action for diagram nodes.
        /// </summary>
        /// <param name="evtArgs"></param>
        public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
        {
            // Returning this without calling the base skips hover and selection handling, so the
            // select tool stays active and unchanged.
            if (!Enabled)
            {
                return this;
            }

            Tool ret = base.ProcessMouseMove(evtArgs);
            if (UseArrowCursor)
            {
                // Both cursors are set on the returned tool rather than on this one, because the
                // base may hand control to a different tool.
                ret.ToolCursor = Cursors.Arrow;
                ret.ActionCursor = Cursors.Arrow;
            }
            return ret;
        }
        protected override Tool PerformMove(MouseEventArgs evtArgs)
        {
            if (!Enabled)
            {
                return this;
            }
            // This cast requires the base to return a MoveTool; any other tool type would throw
            // InvalidCastException here.
            MoveTool tl = (MoveTool)base.PerformMove(evtArgs);
            tl.DragCopyOffset = float.MaxValue;
            return tl;
        }
    }
}
