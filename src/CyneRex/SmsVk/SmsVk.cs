/*
 * Adapts the shared SMS activation base class to one provider: the constructor hands Init this
 * provider's configurator, and InitDict fills two lookup tables that map the provider's reply
 * codes to error texts taken from localized resources and to short status labels. The class also
 * supplies no referral string and declares that both operator and country lists are used.
 */
using System.Collections.Specialized;
using CyneRex.CommonSmsLibrary;

namespace CyneRex.SmsVk
{
    public class SmsVk : CommonSmsActivate
    {
        public SmsVk()
        {
            this.Init(new SmsVkConfigurator());
        }

        protected override void InitDict()
        {
            // Keys are the exact reply codes the provider sends; StringDictionary stores keys in
            // lowercase, so lookups ignore case and two codes differing only in case would
            // collide.
            _error = new StringDictionary
            {
                // зависит от апи сайтов
                {"BAD_KEY", global::SmsVk.Properties.CyneRex_SmsVkStringResources.неверный_apiключ },
                {"ERROR_SQL",global::SmsVk.Properties.CyneRex_SmsVkStringResources.произошла_ошибка_на_сервере  },
                {"BAD_ACTION",global::SmsVk.Properties.CyneRex_SmsVkStringResources.некорректное_действие  },
                {"BAD_SERVICE",global::SmsVk.Properties.CyneRex_SmsVkStringResources.некорректное_наименование_сервиса },
                {"NO_BALANCE",global::SmsVk.Properties.CyneRex_SmsVkStringResources.закончился_баланс   },
                {"NO_ACTIVATION",global::SmsVk.Properties.CyneRex_SmsVkStringResources.id_активации_не_существует  },
                {"BAD_STATUS",global::SmsVk.Properties.CyneRex_SmsVkStringResources.некорректный_статус },
            };
  
            // Status and access replies get fixed English labels instead of resource strings.
            _answer = new StringDictionary
            {
                // зависит от апи сайтов
                {"NO_NUMBERS", "No numbers" },
                {"ACCESS_READY","Ready" },
                {"ACCESS_RETRY_GET","Retry get"  },
                {"ACCESS_ACTIVATION","Activation"  },
                {"ACCESS_CANCEL","Cancel" },
                {"STATUS_WAIT_CODE","Wait"  },
                {"STATUS_WAIT_RETRY","Wait retry" },
                {"STATUS_WAIT_RESEND","Need resend" },
            };
        }
        protected override string GetReferralString
        {
            get
            {
                // Null means this provider has no referral text.
                return null;
            }
        }
        public override ModeOperAndCountry OperAndCountry
        {
            // Combining both flags declares support for operator codes and country codes together.
            get { return ModeOperAndCountry.ListOperCode | ModeOperAndCountry.ListCountryCode; }
        }
    }
}
