/*
 * Manages tenant-scoped promotional codes: generating batches, paged and filtered listing, lookup,
 * status changes and assigning a code to a user. Repository calls stage changes, and each write
 * path ends by committing the shared unit of work. Listing and counting both build their filter
 * through BuildPredicate, so a page and its total use the same criteria. Date filters go through
 * SetDate, which writes the Horainicio and Horafin fields that each filter copies into a local
 * before its lambda captures it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AutoMapper;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using ISOMSightRepositories.Paypal;
using IBelleTix;
using IBelleTix.Users;
using IBelleTix.Utils;
using SOMSightModels;
using SOMSightModels.PromoCodes;
using SOMSightRepositories.Utils;
using SOMSightModels.Users;

namespace BelleTix
{
    public class PromoCodesService : IPromoCodesService
    {
        #region Dependencies
        private readonly IPromoCodesRepository promoCodesRepository;
        protected IUnitOfWork unitOfWork;
        private readonly IPayPalPlanRepository payPalPlanRepository;
        private readonly IUserService userService;
        private readonly IErrorLoggerUtility errorLoggerUtility;
        private readonly ISOMSightPlanService somsightPlanService;
        #endregion

        #region Properties
        /// <summary>
        /// Holds the latest failure message from GeneratePromotionalCodes or
        /// AsingPromotionalCodeAsync, and a later success does not clear it.
        /// </summary>
        public string ErrorMesage { get; set; }
        #endregion

        #region Constructor
        public PromoCodesService(IPromoCodesRepository pPromoCodesRepository
            , IUnitOfWork pUnitOfWork
            , IPayPalPlanRepository pPaypalPlanRepository
            , IUserService pUserService
            , IErrorLoggerUtility pErrorLoggerUtility
            , ISOMSightPlanService pSOMSightPlanService)
        {
            promoCodesRepository = pPromoCodesRepository;
            unitOfWork = pUnitOfWork;
            payPalPlanRepository = pPaypalPlanRepository;
            userService = pUserService;
            errorLoggerUtility = pErrorLoggerUtility;
            somsightPlanService = pSOMSightPlanService;
        }
        #endregion

        #region Methods
        public bool GeneratePromotionalCodes(PromoCodesDTO pModel, Guid CreatedById, Guid pTenantId)
        {
            // If the repository reports failure, nothing is committed and the repository's own
            // message is copied out instead.
            if (promoCodesRepository.GeneratePromoCodes(pModel, pModel.PlanId, CreatedById, pTenantId))
            {
                try
                {
                    // A commit exception is caught here and turned into a false result with its
                    // message kept.
                    unitOfWork.Commit();
                    return true;
                }

                catch (Exception e)
                {
                    ErrorMesage = e.Message;
                    return false;
                }
            }

            ErrorMesage = promoCodesRepository.ErrorMessage;
            return false;
        }


        #endregion

        #region Services
        /// <summary>
        /// Passes paging straight to the repository. Only codes with an ActivatedDate get
        /// RemainingDays, and for those codes a null EndPromoCodeDate makes the cast throw.
        /// </summary>
        public async Task<IEnumerable<PromoCodesDTO>> GetAllPromoCodesAsync(FilterPromoCodesDTO pFilterModel, int pPageNumber, int pPageSize)
        {
            //1. Create Predicate
            Expression<Func<NS_TblPromoCodes, bool>> predicate = BuildPredicate(pFilterModel);

            //2. Set query
            var promoCodesDb = await promoCodesRepository.GetAllPromoCodesAsync(predicate, pPageNumber, pPageSize);

            //3. To DTO
            var promoCodes = Mapper.Map<IEnumerable<NS_TblPromoCodes>, IEnumerable<PromoCodesDTO>>(promoCodesDb).ToList();

            //4. Calculate Remaining Days
            promoCodes.Where(x => x.ActivatedDate != null)
                .ToList()
                .ForEach(x => x.RemainingDays = promoCodesRepository.CalculatePromotionalCodeRemainingDays((DateTime)x.EndPromoCodeDate));

            return promoCodes;
        }

        /// <summary>
        /// Uses the same predicate as GetAllPromoCodesAsync, so the count matches the filtered
        /// listing.
        /// </summary>
        public async Task<int> GetAllNumberOfItemsAsync(FilterPromoCodesDTO pFilterModel)
        {
            //1. Create Predicate
            Expression<Func<NS_TblPromoCodes, bool>> predicate = BuildPredicate(pFilterModel);

            return await promoCodesRepository.GetAllNumberOfItemsAsync(predicate);
        }

        /// <summary>
        /// Starts from an always-true predicate and ANDs one clause per filter that is set. With no
        /// filters set and AllTenant true, it matches every row.
        /// </summary>
        private Expression<Func<NS_TblPromoCodes, bool>> BuildPredicate(FilterPromoCodesDTO pModel)
        {
            Expression<Func<NS_TblPromoCodes, bool>> predicate = PredicateBuilder.True<NS_TblPromoCodes>();

            //Filter by Code
            if (!string.IsNullOrEmpty(pModel.Code))
            {
                // Upper-casing both sides makes this a case-insensitive substring match.
                predicate = PredicateBuilder.And(predicate, x => x.Code.ToUpper().Contains(pModel.Code.ToUpper()));
            }

            //Filter by the assigned company
            if (!string.IsNullOrEmpty(pModel.AssignedTo))
            {
                // Matches on the company name of the assigned user.
                predicate = PredicateBuilder.And(predicate, x => x.AssignedTo.CompanyName.ToUpper().Contains(pModel.AssignedTo.ToUpper()));
            }

            if (!string.IsNullOrEmpty(pModel.AssignedToMail))
            {
                predicate = PredicateBuilder.And(predicate, x => x.AssignedTo.Email.ToUpper().Contains(pModel.AssignedToMail.ToUpper()));
            }

            //Filter by Plan
            if (pModel.PlanId != null)
            {
                // Exact plan match, applied only when a plan filter is given.
                predicate = PredicateBuilder.And(predicate, x => x.PlanId == pModel.PlanId);
            }

            if (pModel.ActivatedDateInit != null)
            {
                // Formatting to "MM/dd/yyyy" and parsing back drops the time of day, so a filter
                // value at 15:30 starts at midnight of that day.
                SetDate(pModel.ActivatedDateInit.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
                // Copied to a local because a lambda over the field would read Horainicio when the
                // query runs, after later SetDate calls may have overwritten it.
                var fechai = Horainicio;
                predicate = PredicateBuilder.And(predicate, x => x.ActivatedDate >= fechai);
            }
            if (pModel.ActivatedDateEnd != null)
            {
                // The end-of-day bound from Horafin makes the whole selected day inclusive.
                SetDate(pModel.ActivatedDateEnd.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
                var fechaf = Horafin;
                predicate = PredicateBuilder.And(predicate, x => x.ActivatedDate <= fechaf);
            }

            if (pModel.EndPromoDateInit != null)
            {
                SetDate(pModel.EndPromoDateInit.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
                var fechai = Horainicio;
                predicate = PredicateBuilder.And(predicate, x => x.EndPromoCodeDate >= fechai);
            }
            if (pModel.EndPromoDateEnd != null)
            {
                SetDate(pModel.EndPromoDateEnd.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
                var fechaf = Horafin;
                predicate = PredicateBuilder.And(predicate, x => x.EndPromoCodeDate <= fechaf);
            }

            //Filter by TenantId
            if (!pModel.AllTenant)
            {
                // Unless all tenants are requested, rows are limited to the selected tenant.
                predicate = PredicateBuilder.And(predicate, x => x.TenantId.Equals(pModel.SelectedTenantId));
            }

            return predicate;
        }

        //dates with time
        private DateTime? Horainicio;
        private DateTime? Horafin;
        //con horas
        private void SetDate(string Fecha)
        {
            //dates with time
            Horainicio = Convert.ToDateTime(Fecha, CultureInfo.InvariantCulture);
            // 23.9999 hours is 23 h 59 min 59.64 s, so the end bound covers the day except its
            // last 0.36 seconds.
            Horafin = Convert.ToDateTime(Fecha, CultureInfo.InvariantCulture).AddHours(23.9999);

        }

        public async Task<PromoCodesDTO> GetPromoCodeByIdAsync(long pId)
        {
            var model = await promoCodesRepository.GetPromoCodeByIdAsync(pId);

            return Mapper.Map<NS_TblPromoCodes, PromoCodesDTO>(model);
        }

        /// <summary>
        /// The status change is committed at once.
        /// </summary>
        public async Task ChangePromotionalCodeStatusByIdAsync(long pId, bool pStatus, Guid pUpdateUserId)
        {
            await promoCodesRepository.ChangePromotionalCodeStatusByIdAsync(pId, pStatus, pUpdateUserId);
            await unitOfWork.CommitAsync();
        }

        /// <summary>
        /// Checks run in order: the code must exist for the tenant, must not already be assigned,
        /// and its PlanId must not be below the current plan Id. For example, a current plan 3
        /// against a code plan 2 is rejected, while an equal id passes. Each rejection is logged.
        /// </summary>
        public async Task<bool> CheckPromoCodeAvailabilityAsync(string pPromotionalCode, SOMSightPlanDTO pCurrentUserPlan, Guid pTenantId)
        {
            var promoCode = await promoCodesRepository.GetPromotionalCodeByCodeAsync(pPromotionalCode, pTenantId);

            if (promoCode == null)
            {
                errorLoggerUtility.LogError($"The promotional code {pPromotionalCode} was not found");
                return false;
            }

            if (promoCode.AssignedToId != null)
            {
                errorLoggerUtility.LogError($"The promotional code {pPromotionalCode} is already assigned");
                return false;
            }

            if (pCurrentUserPlan.Id > promoCode.PlanId)
            {
                errorLoggerUtility.LogError($"The promotional code {pPromotionalCode} belogns to a plan less than the current user plan");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the code, then stages plan activation, the in-use mark and the default-plan
        /// update, and commits them together once. Only commit errors are caught here, so
        /// exceptions from earlier steps reach the caller.
        /// </summary>
        public async Task<bool> AsingPromotionalCodeAsync(string pPromotionalCode, Guid pActivatedByUserId, Guid pAssignedToUserId, SOMSightPlanDTO pCurrentUserPlan, Guid pTenantId)
        {
            if (!await CheckPromoCodeAvailabilityAsync(pPromotionalCode, pCurrentUserPlan, pTenantId))
            {
                return false;
            }

            // Fetched again because the availability check returns only a bool.
            var promoCode = await promoCodesRepository.GetPromotionalCodeByCodeAsync(pPromotionalCode, pTenantId);

            // The plan is activated from the promo code id for the assigned user, with the first
            // and last arguments passed as null.
            payPalPlanRepository.ActivateUserPlan(null, promoCode.Id, pAssignedToUserId, null);

            await promoCodesRepository.MarkPromotionalCodeInUseAsync(promoCode.Id, pActivatedByUserId, pAssignedToUserId);

            userService.UpdateUserDefaultPlan(pAssignedToUserId);

            try
            {
                // One commit persists all three staged changes together.
                await unitOfWork.CommitAsync();

                return true;
            }
            catch (Exception ex)
            {
                ErrorMesage = ex.Message;
                return false;
            }
        }

        public async Task<PromoCodesDTO> GetPromoCodeByCodeAsync(string pPromotionalCode, Guid pTenantId)
        {
            var promoCodes = await promoCodesRepository.GetPromotionalCodeByCodeAsync(pPromotionalCode, pTenantId);

            return Mapper.Map<NS_TblPromoCodes, PromoCodesDTO>(promoCodes);
        }
        #endregion
    }
}
