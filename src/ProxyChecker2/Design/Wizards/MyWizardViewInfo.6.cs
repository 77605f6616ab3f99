/*
 * Changes the DevExpress wizard's Aero-style button layout. The view info swaps in its own Aero
 * model, and that model hides the back button's bounds. It then places the inner button just left
 * of the cancel button. Private button fields are read by reflection after the base layout has
 * run.
 */
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Drawing.Animation;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Frames;
using DevExpress.XtraEditors.ViewInfo;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevExpress.XtraWizard;
using DevExpress.Skins;

namespace ProxyChecker2.Design.Wizards
{
    public class MyWizardViewInfo : WizardViewInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override WizardViewInfo.WizardModelBase CreateWizardModelCore(WizardStyle style)
        {
            // Only the Aero style is replaced, and every other style keeps the stock model from
            // the base class.
            if (style == WizardStyle.WizardAero)
            {
                return new MyWizardAeroModel(this);
            }
            return base.CreateWizardModelCore(style);
        }
    }

    public class MyWizardAeroModel : WizardViewInfo.WizardAeroModel
    {
        public MyWizardAeroModel(WizardViewInfo viewInfo) : base(viewInfo)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Rectangle GetBackButtonBounds()
        {
            return Rectangle.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UpdateButtonsLocation()
        {
            // The base layout must run first, so that the cancel button already has its final
            // location before the inner button is placed against it.
            base.UpdateButtonsLocation();
            ButtonInfo innerButton = (ButtonInfo)typeof(DevExpress.XtraWizard.WizardViewInfo).GetField("innerButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(base.ViewInfo);
            ButtonInfo cancelButton = (ButtonInfo)typeof(DevExpress.XtraWizard.WizardViewInfo).GetField("cancelButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ViewInfo);
            // The inner button's right edge sits 4 px left of the cancel button's left edge, so
            // with cancel at X=400 and an inner width of 75, X = 400 - 75 - 4 = 321.
            innerButton.Location = new Point(cancelButton.Location.X - innerButton.Size.Width - 4, GetButtonLocationY(innerButton));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetButtonLocationY(ButtonInfo innerButton)
        {
            return ViewInfo.GetClientRect().Bottom - 22 - innerButton.Size.Height / 2;
        }
    }
}
