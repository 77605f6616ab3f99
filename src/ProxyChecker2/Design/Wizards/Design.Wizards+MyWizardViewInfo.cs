/*
 * Makes wizard controls in the Aero style build their page layout model from MyWizardAeroModel,
 * while every other style keeps the base DevExpress model.
 */
using DevExpress.XtraWizard;
using System.Runtime.CompilerServices;

namespace ProxyChecker2.Design.Wizards
{
    public class MyWizardViewInfo : WizardViewInfo
    {
        public MyWizardViewInfo(WizardControl wizardControl) : base(wizardControl)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override WizardViewInfo.WizardModelBase CreateWizardModelCore(WizardStyle style)
        {
            if (style == WizardStyle.WizardAero)
            {
                return new MyWizardAeroModel(this);
            }
            return base.CreateWizardModelCore(style);
        }
    }
}
