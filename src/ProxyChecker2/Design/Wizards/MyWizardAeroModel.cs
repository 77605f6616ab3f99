/*
 * Changes the Aero wizard's buttons: Back gets empty bounds, and Cancel is moved just left of Next
 * after the base layout, with both buttons' private fields read from WizardViewInfo by reflection.
 */
using DevExpress.XtraWizard;
using static DevExpress.XtraWizard.WizardViewInfo;
using System.Drawing;
using System.Reflection;

namespace ProxyChecker2.Design.Wizards
{
    public class MyWizardAeroModel : WizardAeroModel
    {
        public override Rectangle GetBackButtonBounds()
        {
            return Rectangle.Empty;
        }

        public override void UpdateButtonsLocation()
        {
            base.UpdateButtonsLocation();
            // The base layout runs first, so Next already has its final place here.
            ButtonInfo buttonInfo = (ButtonInfo)typeof(WizardViewInfo).GetField("cancelButtonInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ViewInfo);
            ButtonInfo buttonInfo2 = (ButtonInfo)typeof(WizardViewInfo).GetField("nextButtonInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ViewInfo);
            // With Next at X 300 and Cancel 75 wide, Cancel lands at X 221, leaving a 4-pixel gap.
            buttonInfo.Location = new Point(buttonInfo2.Location.X - buttonInfo.Size.Width - 4, GetButtonY(buttonInfo));
        }
        private int GetButtonY(ButtonInfo button) => ViewInfo.GetClientRect().Bottom - 22 - button.Size.Height / 2;
    }
}
