namespace ProxyChecker2.Design.Wizards
{
    using DevExpress.XtraWizard;

    /// <summary>
    /// Класс подменяет модель мастера в стиле Aero собственной моделью.
    /// </summary>
    public class MyWizardViewInfo : WizardViewInfo
    {
        /// <summary>
        /// Only the Aero style is replaced. All other styles use the base models.
        /// </summary>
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
