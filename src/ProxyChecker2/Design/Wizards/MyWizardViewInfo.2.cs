/*
 * Wizard view info that builds a custom Aero model, passing itself in, when the style is
 * WizardAero, and leaves every other style to the base class.
 */
using DevExpress.XtraWizard;
using System.Windows.Forms;

namespace ProxyChecker2.Design.Wizards
{
    public class MyWizardViewInfo : WizardViewInfo
    {
        protected override WizardModelBase CreateWizardModelCore(WizardStyle style)
        {
            if (style == WizardStyle.WizardAero)
            {
                
                return new MyWizardAeroModel(this);
            }
            
            return base.CreateWizardModelCore(style);

        }  
    }
}
