/*
 * Exposes fixed, read-only string values describing the user, product, locale, app version,
 * platform, operating system and language, with no setters.
 */
namespace CyneRex.OpenMetrics.Amplitude
{
    public interface IAmplitudeStaticInfo
    {
        string UserId { get; }
        string ProductId { get; }
        string ProductName { get; }
        string ProductLocale { get; }
        string AppVersion { get; }
        string Platform { get; }
        string OsName { get; }
        string OsVersion { get; }
        string Language { get; }
    }
}
