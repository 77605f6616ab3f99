/*
 * Declares an internal diagram tool that adds no members to Tool.
 */
using Syncfusion.Windows.Forms.Diagram;
namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
	internal class VoidTool : Tool { }
}
