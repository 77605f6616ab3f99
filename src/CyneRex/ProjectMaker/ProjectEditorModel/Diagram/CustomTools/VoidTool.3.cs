/*
 * Declares an empty Tool subclass that adds no behaviour of its own.
 */
namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    using Syncfusion.Windows.Forms.Diagram;

    internal class VoidTool : Tool
    {

    }
}
