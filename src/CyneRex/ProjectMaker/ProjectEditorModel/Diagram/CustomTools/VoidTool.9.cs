/*
 * Declares an internal diagram tool that adds nothing to the Tool base class.
 */
using Syncfusion.Windows.Forms.Diagram;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    internal class VoidTool : Tool
    {
    }
}
