/*
 * Select tool that can be switched off: while Enabled is false, mouse moves and move starts return
 * the tool itself, so nothing changes. When enabled, it can force an arrow cursor on the tool the
 * base class returns. It also sets DragCopyOffset to float.MaxValue on the move tool it hands
 * over, so no drag distance reaches the copy offset.
 */
using System.Windows.Forms;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms.Diagram;

namespace CyneRex.ProjectMaker.ProjectEditorModel.Diagram.CustomTools
{
    /// <summary>
    /// Переопределяет SelectTool
    /// </summary>
    
    public class CustomSelectTool : SelectTool
    {
        public bool UseArrowCursor { get; set; } = false;
        
        public bool Enabled { get; set; } = true;
        
        public override Tool ProcessMouseMove(MouseEventArgs evtArgs)
        {
            Tool t;

            if (Enabled)
            {
                t = (Tool)base.ProcessMouseMove(evtArgs);
            }
            else
            {
                return this;
            }
            
            // The cursors are set on t, the returned tool, not on this one.
            if (UseArrowCursor)
            {
                //т.к. UITool возвращает клона, применяем свои настройки
                t.ToolCursor = Cursors.Arrow;
                t.ActionCursor = Cursors.Arrow;
            }
            return t;
        }

        protected override Tool PerformMove(MouseEventArgs evtArgs)
        {
            if (!Enabled)
            {                
                return this;
            }

            MoveTool newTool = (MoveTool)base.PerformMove(evtArgs);
                      
            //если захват перемещен с ноуда, отключаем фантом
            newTool.DragCopyOffset = float.MaxValue;

            return newTool;
        }
    }
}
