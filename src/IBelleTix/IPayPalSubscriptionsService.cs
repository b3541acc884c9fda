/*
 * Contract for reading a PayPal billing agreement by id and creating a billing plan.
 */
using PayPal.Api;
using SOMSightModels.Payment;

namespace IBelleTix
{
    public interface IPayPalSubscriptionsService
    {
        Agreement GetBillingAgreement(string pBillingAgreementId);
        Plan CreateBillingPlan(PaypalPlanDTO pModel);
    }
}
