using Syncfusion.Windows.Forms.Diagram;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    /// <summary>
    /// Холостой диаграмный инструмент, выключающий функционал диаграммы при OCR
    /// </summary>
    internal class VoidTool : Tool
    {
    }
}
