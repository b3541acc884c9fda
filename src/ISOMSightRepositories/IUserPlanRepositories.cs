/*
 * Declares contracts for promotional codes, industry lookups and PayPal user plans.
 * GeneratePromoCodes returns only a bool, and ErrorMessage is the only other output the interface
 * offers for it. Codes are listed by predicate with paging, with a matching count. Remaining days
 * are computed from an end date in both synchronous and async forms.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SOMSightModels;
using SOMSightModels.PromoCodes;

namespace ISOMSightRepositories
{
    public interface IPromoCodesRepository
    {
        string ErrorMessage { get; }
        bool GeneratePromoCodes(PromoCodesDTO pModel, int pPlanId, Guid pCreatedById, Guid pTenantId);
        Task<IEnumerable<NS_TblPromoCodes>> GetAllPromoCodesAsync(Expression<Func<NS_TblPromoCodes, bool>> pPredicate, int pPageNumber, int pPageSize);
        Task<int> GetAllNumberOfItemsAsync(Expression<Func<NS_TblPromoCodes, bool>> pPredicate);
        int CalculatePromotionalCodeRemainingDays(DateTime pEndPromoCodeDate);
        /// <summary>
        /// Takes the code's long id plus two user ids: the one who activated it and the one it is
        /// assigned to.
        /// </summary>
        Task MarkPromotionalCodeInUseAsync(long pId, Guid pActivatedById, Guid pAssignedToId);
        Task<NS_TblPromoCodes> GetPromoCodeByIdAsync(long pId);
        Task<NS_TblPromoCodes> GetPromotionalCodeByCodeAsync(string pCode, Guid pTenantId);
        Task<int> CalculatePromotionalCodeRemainingDaysAsync(DateTime pEndPromoCodeDate);
        /// <summary>
        /// pStatus is a bool, so a code's status is either on or off; pUpdateUserId identifies the
        /// user making the change.
        /// </summary>
        Task ChangePromotionalCodeStatusByIdAsync(long pId, bool pStatus, Guid pUpdateUserId);
    }

    public interface IIndustryInsightsRepository
    {
        Task<NS_tblIndustry> GetIndustryByIdAsync(int pId);
    }
}

namespace ISOMSightRepositories.Paypal
{
    public interface IPayPalPlanRepository
    {
        NS_TblUserPlan GetLastUserPlan(Guid pUserId);
        Task DeactivateLastUserPlanAsync(int pUserPlanId);
        Task ActivateLastUserPlanAsync(int pUserPlanId);
        /// <summary>
        /// Synchronous. Both the plan id and the promotional code id are nullable, so either may be
        /// absent. The PayPal billing agreement id is passed as a string.
        /// </summary>
        void ActivateUserPlan(int? pPlanId, long? pPromotionalCodeId, Guid pUserId, string pBillingAgreementId);
        void CreatePayPalPlan(NS_TblPaypalPlan pPlan);
    }
}
