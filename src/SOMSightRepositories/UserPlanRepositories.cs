using System;
using System.Linq;
using System.Threading.Tasks;
using ISOMSightRepositories;
using ISOMSightRepositories.Paypal;
using Microsoft.EntityFrameworkCore;
using SOMSightModels;
using SOMSightModels.Payment;
using SOMSightRepositories.Common;

namespace SOMSightRepositories
{
    public class PayPalPlanRepository : Repository<NS_TblUserPlan>, IPayPalPlanRepository
    {
        public PayPalPlanRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public NS_TblUserPlan GetLastUserPlan(Guid pUserId)
        {
            return Set.AsNoTracking().Include(x => x.Plan.RangePriceByPlan.SOMSightPlan).Include(x => x.PromotionalCode.Plan)
                .Where(x => x.UserId == pUserId).OrderByDescending(x => x.Id).FirstOrDefault();
        }

        public async Task DeactivateLastUserPlanAsync(int pUserPlanId)
        {
            (await Set.FindAsync(pUserPlanId)).Status = SOMSightPlanStatus.Inactive;
        }

        public async Task ActivateLastUserPlanAsync(int pUserPlanId)
        {
            (await Set.FindAsync(pUserPlanId)).Status = SOMSightPlanStatus.Active;
        }
    }

    public class PromoCodesRepository : Repository<NS_TblPromoCodes>, IPromoCodesRepository
    {
        public PromoCodesRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<NS_TblPromoCodes> GetPromoCodeByIdAsync(long pId)
        {
            return await Set.AsNoTracking().Include(x => x.Plan).FirstOrDefaultAsync(x => x.Id == pId);
        }

        public async Task<NS_TblPromoCodes> GetPromotionalCodeByCodeAsync(string pCode, Guid pTenantId)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.Code == pCode && x.TenantId == pTenantId);
        }

        /// <summary>Whole days left until the end date; 0 once it has passed.</summary>
        public Task<int> CalculatePromotionalCodeRemainingDaysAsync(DateTime pEndPromoCodeDate)
        {
            return Task.FromResult(Math.Max(0, (pEndPromoCodeDate.Date - DateTime.UtcNow.Date).Days));
        }

        public async Task ChangePromotionalCodeStatusByIdAsync(long pId, bool pStatus, Guid pUpdateUserId)
        {
            var _code = await Set.FindAsync(pId);
            _code.Status = pStatus;
            _code.UpdatedById = pUpdateUserId;
            _code.UpdatedDate = DateTime.UtcNow;
        }
    }

    public class IndustryInsightsRepository : Repository<NS_tblIndustry>, IIndustryInsightsRepository
    {
        public IndustryInsightsRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<NS_tblIndustry> GetIndustryByIdAsync(int pId)
        {
            return await Set.FindAsync(pId);
        }
    }
}
