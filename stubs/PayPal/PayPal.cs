// Stand-in for the PayPal .NET SDK (PayPal.Api, not served) and the PayPal billing server behind it: the calls
// PayPalSubscriptionsService makes, with the agreements' states and the created plans kept in memory for the process.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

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

        public string state { get; set; }

        public static Agreement Get(APIContext apiContext, string agreementId)
        {
            if (string.IsNullOrEmpty(agreementId))
            {
                throw new ArgumentNullException(nameof(agreementId));
            }

            string _state;
            return new Agreement { state = states.TryGetValue(agreementId, out _state) ? _state : "Pending" };
        }

        public static void ReActivate(APIContext apiContext, string agreementId, AgreementStateDescriptor agreementStateDescriptor)
        {
            states[agreementId] = "Active";
        }
    }

    public class Currency
    {
        public string currency { get; set; }
        public string value { get; set; }
    }

    public class PaymentDefinition
    {
        public string id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string frequency { get; set; }
        public string frequency_interval { get; set; }
        public Currency amount { get; set; }
    }

    /// <summary>A billing plan: created with an id and kept; one without payment definitions comes back without id.</summary>
    public class Plan
    {
        private static readonly ConcurrentDictionary<string, Plan> plans = new ConcurrentDictionary<string, Plan>();

        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public List<PaymentDefinition> payment_definitions { get; set; }

        public Plan Create(APIContext apiContext)
        {
            if (payment_definitions == null || payment_definitions.Count == 0)
            {
                return this;
            }

            id = "P-" + Guid.NewGuid().ToString("N").ToUpper();
            payment_definitions.ForEach(x => x.id = "PD-" + Guid.NewGuid().ToString("N").ToUpper());
            plans[id] = this;
            return this;
        }
    }
}
