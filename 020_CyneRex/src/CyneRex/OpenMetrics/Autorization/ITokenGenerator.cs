using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CyneRex.OpenMetrics.Autorization
{
    /// <summary>
    /// Supplies an authorization token asynchronously for each request.
    /// </summary>
    public interface ITokenGenerator
    {
        System.Threading.Tasks.Task<string> GetToken();
    }
}
