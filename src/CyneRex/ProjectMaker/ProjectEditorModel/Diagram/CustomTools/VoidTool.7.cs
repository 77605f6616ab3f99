/*
 * Syncfusion diagram tool that only forwards controller and name to its base.
 */
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
	class VoidTool : Tool
	{
		public VoidTool(DiagramController controller, string name) : base(controller, name) { }
	}
}
