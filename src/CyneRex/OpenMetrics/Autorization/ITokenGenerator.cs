/*
 * Contract for getting a string token asynchronously; callers await the returned task.
 */
using System.Threading.Tasks;

namespace CyneRex.OpenMetrics.Autorization
{
    public interface ITokenGenerator
    {
        Task<string> GetToken();
    }
}
