/*
 * A Tool subclass that adds nothing and inherits everything from Tool.
 */
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Diagram;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{

    internal class VoidTool : Tool
    {
    }
}
