/*
 * Configures the shared analytics tracker singleton from product settings and reports a launch
 * event; FireExit then reports an exit event through that same singleton. The launch is classed as
 * a first logon or an ordinary logon by whether a per-language, per-variant directory exists under
 * the given data directory. That directory is created on the first launch.
 */
namespace CyneRex.ZenviRex.Common
{
    public static class AnalyticsHelper
    {
        public static void InitAnalyticsAndFireLaunchEvent(string username, string hid, string productDataDir)
        {
            string productVersion = CyneRex.PrivateUtils.PrivateVariables.ProductVersion;

            CyneRex.AnalyticsNew.Models.VariantType variant;

            string stateFlagPath;

            CyneRex.AnalyticsNew.Models.LanguageType productLanguage;

            string trackerApiUrl;

            string product;

            CyneRex.AnalyticsNew.Models.EventType eventType;

            string computerName = System.Environment.MachineName;

            // The hardware id gets the machine name as a prefix, so machine "PC1" with hid "abc"
            // gives "PC1_abc".
            string fullHid = computerName + "_" + hid;

            // The parse ignores case, and a locale that does not parse falls back to RU.
            if (!System.Enum.TryParse(CyneRex.PrivateUtils.PrivateVariables.ProductLocale, true, out productLanguage))
            {
                productLanguage = CyneRex.AnalyticsNew.Models.LanguageType.RU;
            }

            // A variant that does not parse falls back to free.
            if (System.Enum.TryParse(CyneRex.PrivateUtils.PrivateVariables.Variant, true, out variant))
            {
            }
            else
            {
                variant = CyneRex.AnalyticsNew.Models.VariantType.free;
            }

            stateFlagPath = CyneRex.PrivateUtils.PrivateVariables.GetProductState();

            trackerApiUrl = "https://stats.nortaria.com";

            product = CyneRex.PrivateUtils.PrivateVariables.Product;

            CyneRex.AnalyticsNew.Tracker instance = CyneRex.AnalyticsNew.Tracker.Instance;

            // For example, data directory D with RU and free gives D\RU\free.
            string variantDir = System.IO.Path.Combine(productDataDir, productLanguage.ToString(), variant.ToString());

            // The directory acts as a first-run marker. Deleting it makes the next launch report
            // firstLogon again, and if CreateDirectory throws, no event is tracked.
            if (!System.IO.Directory.Exists(variantDir))
            {
                System.IO.Directory.CreateDirectory(variantDir);
                eventType = CyneRex.AnalyticsNew.Models.EventType.firstLogon;
            }
            else
            {
                eventType = CyneRex.AnalyticsNew.Models.EventType.logon;
            }

            CyneRex.AnalyticsNew.Models.TrackerInitialModel trackerInitialModel = new CyneRex.AnalyticsNew.Models.TrackerInitialModel
            {
                UserId = username,
                HardwareId = fullHid
            };

            trackerInitialModel.ProductName = product;
            trackerInitialModel.Variant = variant;
            // ProductApp receives the value returned by GetProductState.
            trackerInitialModel.ProductApp = stateFlagPath;
            trackerInitialModel.ProductLanguage = productLanguage;
            trackerInitialModel.ProductVersion = productVersion;
            trackerInitialModel.TrackerApiUrl = trackerApiUrl;
            instance.InitAnalytics(trackerInitialModel);

            instance.TrackEvent(eventType);
        }

        public static void FireExit()
        {
            CyneRex.AnalyticsNew.Tracker.Instance.TrackEvent(CyneRex.AnalyticsNew.Models.EventType.exit);
        }
    }
}
