using System.Configuration;
using IBelleTix;
using PayPal.Api;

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
    }
}
