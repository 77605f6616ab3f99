/*
 * Tree list handler state that turns every mouse press into a left-button press, keeping click
 * count, position and wheel delta, so right and middle presses go through the base left-press
 * handling.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Extensions;
using DevExpress.XtraTreeList.Handler;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace CyneRex.ZenvalorPoster.UI.Controls.SpecialTreeLists
{
    public class MyRegularState : TreeListHandler.RegularState
    {
        #region Constructors
        public MyRegularState(TreeListHandler handler_) : base(handler_)
        {
        }
        #endregion

        #region Methods
        public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
        {
            e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            base.MouseDown(e, ht);
        }
        #endregion
    }
}
