/*
 * Describes the provider's configuration: the constructor registers this assembly's location and
 * the handler API address with the configurator manager, and the properties give the service name,
 * sign-up link and icon.
 */
using System;

namespace CyneRex.SmsVk
{
    public class SmsVkConfigurator : CyneRex.CommonSmsLibrary.ConfigurableSmsService
    {
        public SmsVkConfigurator() : base()
        {
            this.InitConfiguratorManager(System.Reflection.Assembly.GetExecutingAssembly().Location, "http://smsvk.net/stubs/handler_api.php");
        }

        public override string ServiceName
        {
            get { return "SmsVk"; }
        }

        public override string CreateAccauntLink
        {
            get { return "http://smsvk.net/"; }
        }

        public override System.Drawing.Image Icon
        {
            get
            {
                string path = this.IconPath;
                // A null path falls back to the embedded logo, a blank one yields no icon, and any
                // other value is loaded as a bitmap from that file.
                if (path == null)
                {
                    return SmsVkResource.logoSmsVk;
                }
                else if (String.IsNullOrWhiteSpace(path))
                {
                    return null;
                }
                return new System.Drawing.Bitmap(path);
            }
        }
    }
}
