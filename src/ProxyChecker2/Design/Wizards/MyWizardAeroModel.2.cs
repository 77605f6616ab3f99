/*
 * Customizes the DevExpress wizard Aero layout: the back button gets empty bounds, and after the
 * base layout the help button is moved beside the finish button. Both button infos are read by
 * reflection from nonpublic WizardViewInfo fields.
 */
using DevExpress.XtraWizard;
using DevExpress.XtraWizard.WizardViewInfo;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace ProxyChecker2.Design.Wizards
{
    public class MyWizardAeroModel : WizardAeroModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyWizardAeroModel(WizardViewInfo viewInfo) : base(viewInfo) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Rectangle GetBackButtonBounds()
        {
            return Rectangle.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UpdateButtonsLocation()
        {
            base.UpdateButtonsLocation();

            // Runs after base.UpdateButtonsLocation so that the finish button already holds its
            // final location.
            var field = typeof(WizardViewInfo).GetField("helpButtonInfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            ButtonInfo helpButtonInfo = (ButtonInfo)field.GetValue(ViewInfo);

            field = typeof(WizardViewInfo).GetField("finishButtonInfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            ButtonInfo finishButtonInfo = (ButtonInfo)field.GetValue(ViewInfo);

            // Leaves a 4 px gap between the help button's right edge and the finish button's left
            // edge.
            helpButtonInfo.Location = new Point(finishButtonInfo.Location.X - helpButtonInfo.Size.Width - 4, getLocation(helpButtonInfo));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int getLocation(ButtonInfo btnInfoCustom)
        {
            return ((WizardViewInfo)ViewInfo).GetClientRect().Bottom - 22 - btnInfoCustom.Size.Height / 2;
        }
    }
}
