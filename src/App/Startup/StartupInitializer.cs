/*
 * Triggers an activation call when the type is first used, through its static constructor, hands
 * each new instance to InitializeInstance, and defines the two units a trial limit can be counted
 * in.
 */
namespace App.Startup
{
    internal partial class StartupInitializer
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public StartupInitializer()
        {
            InitializeInstance(this);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static StartupInitializer()
        {
            // The runtime runs a static constructor once, before any instance is built, so this
            // activation call precedes every instance constructor.
            RunInitialization();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void RunInitialization()
        {
            ActivationService.ActivationUtils.ActivateCode();
        }
    }
}
namespace App.Licensing
{
    enum TrialLimitUnit
    {
        Trial_Days,
        Runtime_Minutes
    }
}
