/*
 * Regular and editing tree list states rewrite every mouse-down as a left-button press, keeping
 * clicks, position and wheel delta, so base handling only ever sees left clicks.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Handler;
using System.Windows.Forms;

namespace CyneRex.ZenviRex.UI.Controls.SpecialTreeLists
{
    /// <summary>
    /// Любое нажатие кнопки мыши на списке обрабатывается как нажатие левой кнопки.
    /// </summary>
    public class MyRegularState : TreeListHandler.RegularState
    {
        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
            // New args are needed because MouseEventArgs.Button is read-only; every other value is
            // copied over.
            e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(e, ht);
        }
    }

    public class MyEditingState : TreeListHandler.EditingState
    {
        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
            // This is the same rewrite as the regular state, so the pressed button is also ignored
            // while editing.
            e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(e, ht);
        }
    }

}
