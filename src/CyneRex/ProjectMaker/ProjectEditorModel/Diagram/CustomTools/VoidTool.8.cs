/*
 * Adds nothing to Tool; all behaviour comes from the Syncfusion base class.
 */
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
	internal class VoidTool : Tool
	{
	}
}
