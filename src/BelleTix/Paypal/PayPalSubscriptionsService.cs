using System.Configuration;
using System.Linq;
using IBelleTix;
using PayPal.Api;
using SOMSightModels.Payment;

namespace BelleTix.Paypal
{
    /// <summary>
    /// PayPal billing through the REST API, signed in with the settings PayPalClientId and PayPalClientSecret.
    /// </summary>
    public class PayPalSubscriptionsService : IPayPalSubscriptionsService
    {
        private static APIContext Context()
        {
            return new APIContext(new OAuthTokenCredential(ConfigurationManager.AppSettings["PayPalClientId"], ConfigurationManager.AppSettings["PayPalClientSecret"]).GetAccessToken());
        }

        public Agreement GetBillingAgreement(string pBillingAgreementId)
        {
            return Agreement.Get(Context(), pBillingAgreementId);
        }

        /// <summary>Creates an endless billing plan charging each payment definition once per its frequency.</summary>
        public Plan CreateBillingPlan(PaypalPlanDTO pModel)
        {
            return new Plan
            {
                name = pModel.Name,
                description = pModel.Description,
                type = "INFINITE",
                payment_definitions = pModel.PaymentDefinition.Select(x => new PaymentDefinition
                {
                    name = x.Name, type = "REGULAR", frequency = x.Frequency, frequency_interval = "1",
                    amount = new Currency { currency = x.Currency, value = x.Amount }
                }).ToList()
            }.Create(Context());
        }
    }
}
