namespace CyneRex.ProjectMaker.Controls.ProjectEditor.ProjectBar
{
    using System.Drawing;
    using System.Windows.Forms;

    using DevExpress.XtraBars.Controls;
    using DevExpress.XtraBars.ViewInfo;

    /// <summary>
    /// The project bar menu location info.
    /// </summary>
    public class ProjectBarMenuLocationInfo : PopupMenuLocationInfo
    {
        #region Properties

        /// <summary>
        /// Gets or sets the owner screen bounds.
        /// </summary>
        protected Rectangle OwnerScreenBounds { get; private set; }

        /// <summary>
        /// Gets or sets the sub control.
        /// </summary>
        protected PopupMenuBarControl SubControl { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// The calc y.
        /// </summary>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        protected override int CalcY()
        {
            // Places the menu's parent window directly above the owner, so its bottom edge meets
            // the owner's top edge.
            return ((this.OwnerScreenBounds.Y) - (((this.SubControl.Parent)).Height));
        }

        /// <summary>
        /// The calc x.
        /// </summary>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        protected override int CalcX()
        {
            // Left-aligns the menu with the owner but keeps it inside the working area of the
            // screen that contains the owner's top-left corner.
            int x;
            Rectangle workingArea;
            Rectangle ownerBounds;

            ownerBounds = this.OwnerScreenBounds;
            x = ownerBounds.X;

            workingArea = Screen.GetWorkingArea(ownerBounds.Location);

            // An owner starting left of the working area snaps the menu to the area's left edge.
            if (x >= workingArea.X)
            {
                if ((x + ((this.SubControl.Parent)).Width) > workingArea.Right)
                {
                    // If the menu would overflow on the right, it is aligned to the right edge
                    // instead. For example, with a right edge at 1920, a width of 300 and an owner
                    // at 1800, X becomes 1620.
                    return (workingArea.Right - (this.SubControl.Parent.Width));
                }

                return x;
            }

            return workingArea.X;
        }

        #endregion
    }
}
