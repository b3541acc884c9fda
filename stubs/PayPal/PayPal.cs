// Stand-in for the PayPal .NET SDK (PayPal.Api, not served) and the PayPal billing server behind it: the calls
// PayPalSubscriptionsService makes, with the agreements' states kept in memory for the process.
using System;
using System.Collections.Concurrent;

namespace PayPal.Api
{
    public class OAuthTokenCredential
    {
        public OAuthTokenCredential(string clientId, string clientSecret)
        {
        }

        // The stand-in grants a token to any client.
        public string GetAccessToken()
        {
            return "Bearer " + Guid.NewGuid().ToString("N");
        }
    }

    public class APIContext
    {
        public APIContext(string accessToken)
        {
        }
    }

    public class AgreementStateDescriptor
    {
    }

    /// <summary>A billing agreement reads as "Pending" (unpaid) until ReActivate makes it "Active".</summary>
    public class Agreement
    {
        private static readonly ConcurrentDictionary<string, string> states = new ConcurrentDictionary<string, string>();

        public string id { get; set; }
        public string state { get; set; }

        public static Agreement Get(APIContext apiContext, string agreementId)
        {
            if (string.IsNullOrEmpty(agreementId))
            {
                throw new ArgumentNullException(nameof(agreementId));
            }

            string _state;
            return new Agreement { id = agreementId, state = states.TryGetValue(agreementId, out _state) ? _state : "Pending" };
        }

        public static void ReActivate(APIContext apiContext, string agreementId, AgreementStateDescriptor agreementStateDescriptor)
        {
            states[agreementId] = "Active";
        }
    }
}
