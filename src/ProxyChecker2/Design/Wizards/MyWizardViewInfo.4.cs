/*
 * Customizes where the wizard's buttons go in Aero style. MyWizardViewInfo supplies
 * MyWizardAeroModel only for WizardAero and leaves every other style to the base class. The model
 * reports empty Back-button bounds. After the base layout runs, it uses reflection to read the
 * private nextButton and backButton fields of WizardViewInfo, then moves Back to sit just left of
 * Next.
 */
using DevExpress.XtraWizard;

namespace ProxyChecker2.Design.Wizards
{
    public class MyWizardViewInfo : WizardViewInfo
    {
        public MyWizardViewInfo(WizardControl wizardControl) : base(wizardControl)
        {
        }

        protected override WizardModelBase CreateWizardModelCore(WizardStyle style)
        {
            if (style == WizardStyle.WizardAero) return new MyWizardAeroModel(this);
            return base.CreateWizardModelCore(style);
        }
    }

    public class MyWizardAeroModel : WizardViewInfo.WizardAeroModel
    {
        public MyWizardAeroModel(WizardViewInfo viewInfo) : base(viewInfo)
        {
        }

        public override System.Drawing.Rectangle GetBackButtonBounds()
        {
            return System.Drawing.Rectangle.Empty;
        }

        public override void UpdateButtonsLocation()
        {
            // The base layout must run first, because Back's X is worked out from where the base
            // just placed Next.
            base.UpdateButtonsLocation();
            // The strings must match private field names in WizardViewInfo. If one is not found,
            // GetField returns null and GetValue throws.
            System.Reflection.FieldInfo field2 = typeof(WizardViewInfo).GetField("nextButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            ButtonInfo nextButton = (ButtonInfo)field2.GetValue(this.ViewInfo);
            System.Reflection.FieldInfo field3 = typeof(WizardViewInfo).GetField("backButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            ButtonInfo backButton = (ButtonInfo)field3.GetValue(this.ViewInfo);
            // For example, Next at X=400 and Back 80 wide give Back X=316, which leaves a 4-pixel
            // gap.
            backButton.Location = new System.Drawing.Point(nextButton.Location.X - backButton.Size.Width - 4, GetButtonsCenterY(backButton));
        }

        private int GetButtonsCenterY(ButtonInfo backButton)
        {
            // Integer division. With a client bottom of 300 and a button height of 22, this gives
            // 300-22-11=267. A height of 23 also halves to 11.
            return (ViewInfo.GetClientRect().Bottom - 22
                - backButton.Size.Height / 2);
        }
    }
}
