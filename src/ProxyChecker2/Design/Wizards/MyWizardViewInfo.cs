/*
 * Changes the Aero wizard layout: the view info returns a custom Aero model when the style is
 * WizardAero, and that model reports empty Back button bounds and, after the base layout, moves
 * the Back button just left of the Next button. The button infos are read from non-public fields
 * by reflection, so the base layout has to run first.
 */
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using DevExpress.XtraWizard;

namespace ProxyChecker2.Design.Wizards
{
    public class MyWizardViewInfo : WizardViewInfo
    {
        public MyWizardViewInfo(WizardControl wizardControl) : base(wizardControl)
        {
        }

        protected override DevExpress.XtraWizard.WizardViewInfo.WizardModelBase CreateWizardModelCore(DevExpress.XtraWizard.WizardStyle style)
        {
            return style == WizardStyle.WizardAero ? new MyWizardAeroModel(this) : base.CreateWizardModelCore(style);
        }
    }

    public class MyWizardAeroModel : WizardViewInfo.WizardAeroModel
    {
        public MyWizardAeroModel(WizardViewInfo viewInfo) : base(viewInfo)
        {
        }

        public override Rectangle GetBackButtonBounds()
        {
			return Rectangle.Empty;
        }

		public override void UpdateButtonsLocation()
		{
			base.UpdateButtonsLocation();
			var btn1 = (ButtonInfo)typeof(WizardViewInfo).GetField("backButtonInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ViewInfo);
			var btn = (ButtonInfo)typeof(WizardViewInfo).GetField("nextButtonInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ViewInfo);
			// Example: Next at X=400 and a Back button 80 wide put Back at X=316, leaving a
			// 4-pixel gap.
			btn1.Location = new Point(btn.Location.X - btn1.Size.Width - 4, GetCenterY(btn1));
		}

        int GetCenterY(ButtonInfo button)
        {
            return ViewInfo.GetClientRect().Bottom - 22 - button.Size.Height / 2;
        }
    }

}
