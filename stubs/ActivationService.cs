// Stand-in for the licence activation service. It holds no key and always refuses: nothing that
// starts behind it runs.
using System;

namespace ActivationService
{
    internal static class ActivationUtils
    {
        internal static void ActivateCode()
        {
            throw new UnauthorizedAccessException("Activation refused: no licence service is available.");
        }
    }
}
