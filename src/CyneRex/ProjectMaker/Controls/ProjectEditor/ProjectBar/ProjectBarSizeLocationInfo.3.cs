namespace CyneRex.ProjectMaker.Controls.ProjectEditor.ProjectBar
{
    using System.Drawing;

    using DevExpress.XtraBars.Controls;
    using DevExpress.XtraBars.ViewInfo;

    /// <summary>
    /// The project bar size location info.
    /// </summary>
    public class ProjectBarSizeLocationInfo : PopupMenuLocationInfo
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
            // The menu sits directly above the owner; there is no check that it stays on screen.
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
            // Right-aligns the menu with the owner. Unlike the menu layout, this is not clamped to
            // the working area.
            return ((this.OwnerScreenBounds.Right) - (((this.SubControl.Parent)).Width));
        }

        #endregion
    }
}
