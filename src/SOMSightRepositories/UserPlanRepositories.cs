/*
 * Repositories over the shared SOMSightContext for user plans with PayPal plan records, for
 * promotional codes and for industries. Their writing methods only add entities or change entities
 * the context tracks, and none calls SaveChanges, so nothing is stored until the caller saves the
 * context. Most reads use AsNoTracking, so changes to what they return are not saved, unlike
 * entities that come from FindAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ISOMSightRepositories;
using ISOMSightRepositories.Paypal;
using Microsoft.EntityFrameworkCore;
using SOMSightModels;
using SOMSightModels.Payment;
using SOMSightModels.PromoCodes;
using SOMSightRepositories.Common;
using SOMSightRepositories.Utils;

namespace SOMSightRepositories
{
    public class PayPalPlanRepository : Repository<NS_TblUserPlan>, IPayPalPlanRepository
    {
        public PayPalPlanRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        /// <summary>
        /// Last means the highest Id among the user's rows, whatever its status, and the result is
        /// null when the user has none. The plan's price range with its SOMSight plan and the
        /// promotional code's plan come loaded.
        /// </summary>
        public NS_TblUserPlan GetLastUserPlan(Guid pUserId)
        {
            return Set.AsNoTracking().Include(x => x.Plan.RangePriceByPlan.SOMSightPlan).Include(x => x.PromotionalCode.Plan)
                .Where(x => x.UserId == pUserId).OrderByDescending(x => x.Id).FirstOrDefault();
        }

        /// <summary>
        /// The row comes back tracked, so the status change is stored with the caller's next
        /// SaveChanges; an unknown id gives null from FindAsync and so a NullReferenceException.
        /// </summary>
        public async Task DeactivateLastUserPlanAsync(int pUserPlanId)
        {
            (await Set.FindAsync(pUserPlanId)).Status = SOMSightPlanStatus.Inactive;
        }

        public async Task ActivateLastUserPlanAsync(int pUserPlanId)
        {
            (await Set.FindAsync(pUserPlanId)).Status = SOMSightPlanStatus.Active;
        }

        /// <summary>
        /// Adds a new Active row and leaves the user's earlier rows as they are. The plan and the
        /// promotional code may each be null.
        /// </summary>
        public void ActivateUserPlan(int? pPlanId, long? pPromotionalCodeId, Guid pUserId, string pBillingAgreementId)
        {
            Set.Add(new NS_TblUserPlan { PlanId = pPlanId, PromotionalCodeId = pPromotionalCodeId, UserId = pUserId, BillingAgreementId = pBillingAgreementId, Status = SOMSightPlanStatus.Active });
        }

        public void CreatePayPalPlan(NS_TblPaypalPlan pPlan)
        {
            Context.Add(pPlan);
        }
    }

    public class PromoCodesRepository : Repository<NS_TblPromoCodes>, IPromoCodesRepository
    {
        public PromoCodesRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        /// <summary>
        /// Only GeneratePromoCodes sets this, and only on failure; a success does not clear it, so
        /// it keeps the text of the last failure.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>Adds pModel.Quantity active codes of a plan of the tenant; refuses a plan of another tenant.</summary>
        public bool GeneratePromoCodes(PromoCodesDTO pModel, int pPlanId, Guid pCreatedById, Guid pTenantId)
        {
            if (!Context.Set<NS_TblSOMSightPlan>().Any(x => x.Id == pPlanId && x.TenantId == pTenantId))
            {
                ErrorMessage = $"The plan {pPlanId} is not a plan of the tenant";
                return false;
            }

            // Each code is the first 10 of the 32 hex digits of a new Guid, uppercased, so it uses
            // only 0-9 and A-F. A Quantity of 0 adds nothing and still returns true, and a
            // negative Quantity makes Enumerable.Range throw.
            Set.AddRange(Enumerable.Range(0, pModel.Quantity).Select(x => new NS_TblPromoCodes
            {
                TenantId = pTenantId, PlanId = pPlanId, Code = Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper(),
                Status = true, DurationDays = pModel.DurationDays, CreatedById = pCreatedById
            }));
            return true;
        }

        public async Task<IEnumerable<NS_TblPromoCodes>> GetAllPromoCodesAsync(Expression<Func<NS_TblPromoCodes, bool>> pPredicate, int pPageNumber, int pPageSize)
        {
            // Ordering by Id keeps pages stable; with pPageNumber 2 and pPageSize 10 it skips 10
            // rows and takes 10.
            return await Set.AsNoTracking().Where(pPredicate).OrderBy(x => x.Id).Page(pPageNumber, pPageSize).ToListAsync();
        }

        public async Task<int> GetAllNumberOfItemsAsync(Expression<Func<NS_TblPromoCodes, bool>> pPredicate)
        {
            return await Set.CountAsync(pPredicate);
        }

        public async Task MarkPromotionalCodeInUseAsync(long pId, Guid pActivatedById, Guid pAssignedToId)
        {
            var _code = await Set.FindAsync(pId);
            _code.ActivatedById = pActivatedById;
            _code.AssignedToId = pAssignedToId;
            _code.ActivatedDate = DateTime.UtcNow;
            // The end is the activation time plus DurationDays, so a code activated at 10:00 UTC
            // with 30 days ends 30 days later at 10:00 UTC. Status is left as it was.
            _code.EndPromoCodeDate = _code.ActivatedDate.Value.AddDays(_code.DurationDays);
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
        public int CalculatePromotionalCodeRemainingDays(DateTime pEndPromoCodeDate)
        {
            // Only calendar dates are compared, against today's UTC date. An end on the 5th read
            // on the 2nd gives 3, an end today gives 0, and a past end gives a negative count that
            // is clamped to 0.
            return Math.Max(0, (pEndPromoCodeDate.Date - DateTime.UtcNow.Date).Days);
        }

        public Task<int> CalculatePromotionalCodeRemainingDaysAsync(DateTime pEndPromoCodeDate)
        {
            return Task.FromResult(CalculatePromotionalCodeRemainingDays(pEndPromoCodeDate));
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
