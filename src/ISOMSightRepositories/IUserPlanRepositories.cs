using System;
using System.Threading.Tasks;
using SOMSightModels;

namespace ISOMSightRepositories
{
    public interface IPromoCodesRepository
    {
        Task<NS_TblPromoCodes> GetPromoCodeByIdAsync(long pId);
        Task<NS_TblPromoCodes> GetPromotionalCodeByCodeAsync(string pCode, Guid pTenantId);
        Task<int> CalculatePromotionalCodeRemainingDaysAsync(DateTime pEndPromoCodeDate);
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
    }
}
