using PayPal.Api;

namespace IBelleTix
{
    public interface IPayPalSubscriptionsService
    {
        Agreement GetBillingAgreement(string pBillingAgreementId);
    }
}
