/*
 * Declares an internal diagram Tool subclass that adds no members, so it behaves exactly like the
 * base Tool.
 */
using Syncfusion.Windows.Forms.Diagram;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    internal class VoidTool : Tool
    {
    }
}
