/*
 * Makes the wizard view use MyWizardAeroModel for the Aero style, and falls back to the default
 * model for any other style.
 */
using DevExpress.XtraWizard;

namespace ProxyChecker2.Design.Wizards
{
    public class MyWizardViewInfo: WizardViewInfo
    {
        protected override WizardViewInfo.WizardModelBase CreateWizardModelCore(WizardStyle style)
        {
            if (style == WizardStyle.WizardAero) return new MyWizardAeroModel(this);
            return base.CreateWizardModelCore(style);
        }
    }
    
}
