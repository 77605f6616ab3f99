/*
 * A diagram tool that adds no behaviour to the base Tool.
 */
using Syncfusion.Windows.Forms.Diagram;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    internal class VoidTool : Tool
    {
    }
}
