/*
 * Defines promo code operations for a tenant: generating, paging, reading, changing status,
 * checking and assigning codes. A second namespace holds the PayPal plan contract.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PayPal.Api;
using SOMSightModels;
using SOMSightModels.Payment;
using SOMSightModels.PromoCodes;

namespace IBelleTix
{
    public interface IPromoCodesService
    {
        /// <summary>
        /// A settable property of the service itself, so it holds state between calls on the same
        /// instance.
        /// </summary>
        string ErrorMesage { get; set; }
        bool GeneratePromotionalCodes(PromoCodesDTO pModel, Guid CreatedById, Guid pTenantId);
        /// <summary>
        /// This paged list pairs with the count below, which takes the same filter so a grid can
        /// work out its page total.
        /// </summary>
        Task<IEnumerable<PromoCodesDTO>> GetAllPromoCodesAsync(FilterPromoCodesDTO pFilterModel, int pPageNumber, int pPageSize);
        Task<int> GetAllNumberOfItemsAsync(FilterPromoCodesDTO pFilterModel);
        Task<PromoCodesDTO> GetPromoCodeByIdAsync(long pId);
        Task ChangePromotionalCodeStatusByIdAsync(long pId, bool pStatus, Guid pUpdateUserId);
        Task<bool> CheckPromoCodeAvailabilityAsync(string pPromotionalCode, SOMSightPlanDTO pCurrentUserPlan, Guid pTenantId);
        /// <summary>
        /// Takes the user who activates the code and the user it is assigned to, along with that
        /// user's current plan.
        /// </summary>
        Task<bool> AsingPromotionalCodeAsync(string pPromotionalCode, Guid pActivatedByUserId, Guid pAssignedToUserId, SOMSightPlanDTO pCurrentUserPlan, Guid pTenantId);
        Task<PromoCodesDTO> GetPromoCodeByCodeAsync(string pPromotionalCode, Guid pTenantId);
    }
}

namespace IBelleTix.Paypal
{
    /// <summary>
    /// Builds a PayPal billing plan from a PaypalPlanDTO.
    /// </summary>
    public interface IPaypalPlanService
    {
        Plan CreatePaypalBillingPlan(PaypalPlanDTO pModel);
    }
}
