/*
 * Manages a tenant's subscription plans and the price rows for each plan, device range and payment
 * cycle. Plans are read and written as AutoMapper-mapped DTOs through the plan repository. Device
 * ranges come from the devices-by-range repository, and prices are stored as strings in the
 * range-price repository. Inserting or editing a plan clears the default, star and highest flags
 * on the plan that currently holds them before saving. Inserting a plan also seeds zero prices for
 * each range in both cycles, and the write paths end with CommitAsync on the shared unit of work.
 */
using SOMSightModels;
using SOMSightModels.Payment;
using SOMSightModels.Shared;
using ISOMSightRepositories.Common;
using SOMSightRepositories.Utils;
using BelleTix;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using System.Linq.Expressions;
using ISOMSightRepositories;
using IBelleTix;

namespace BelleTix
{
    public class SOMSightPlanService : ISOMSightPlanService, IBaseService<SOMSightPlanDTO>
    {
        /// <summary>
        /// Holds the repository for NS_TblSOMSightPlan rows.
        /// </summary>
        private readonly ISOMSightPlanRepository SOMSightPlanRepository;

        /// <summary>
        /// Supplies the tenant's device ranges. New plans get seed prices for these ranges, and the
        /// price grid lists one entry per range.
        /// </summary>
        private readonly IDevicesByRangeRepository _devicesByRangeRepository;

        /// <summary>
        /// Holds the repository for the stored price rows, keyed by plan, range and
        /// PaymentTimeCycle.
        /// </summary>
        private readonly IRangePriceByPlanRepository _rangePriceByPlanRepository;
        protected IUnitOfWork unitOfWork;
        public SOMSightPlanService(ISOMSightPlanRepository pSOMSightPlanRepository, IRangePriceByPlanRepository pRangePriceByPlanRepository, IDevicesByRangeRepository pDevicesByRangeRepository, IUnitOfWork pUnitOfWork)
        {
            SOMSightPlanRepository = pSOMSightPlanRepository;
            _rangePriceByPlanRepository = pRangePriceByPlanRepository;
            _devicesByRangeRepository = pDevicesByRangeRepository;
            unitOfWork = pUnitOfWork;
        }

        public async Task<SOMSightPlanDTO> GetDefaultSOMSightPlanByTenantIdAsync(Guid pTenantId)
        {
            return Mapper.Map<NS_TblSOMSightPlan, SOMSightPlanDTO>(await SOMSightPlanRepository.GetDefaultSOMSightPlanByTenantIdAsync(pTenantId));
        }

        public SOMSightPlanDTO GetDefaultSOMSightPlanByTenantId(Guid pTenantId)
        {
            return Mapper.Map<NS_TblSOMSightPlan, SOMSightPlanDTO>(SOMSightPlanRepository.GetDefaultSOMSightPlanByTenantId(pTenantId));
        }

        /// <summary>
        /// Loads every plan of the tenant as a List. Insert and single update use this list both to
        /// find the current flag holders and, on insert, to count the plans.
        /// </summary>
        public async Task<List<SOMSightPlanDTO>> GetAllSOMSightPlanByTenantIdAsync(Guid pTenantId)
        {
            return Mapper.Map<List<NS_TblSOMSightPlan>, List<SOMSightPlanDTO>>(await SOMSightPlanRepository.GetAllSOMSightPlanByTenantIdAsync(pTenantId));
        }

        /// <summary>
        /// Shares BuildPredicate with GetTotalPlansByTenantAsync, so the paged results and the
        /// total apply the same tenant and name filters.
        /// </summary>
        public async Task< IEnumerable<SOMSightPlanDTO>> GetAllSOMSightPlanByTenantIdAsync(FilterSOMSightPlanDTO pFilterModel, int pPageNumber, int pPageSize)
        {
            Expression<Func<NS_TblSOMSightPlan, bool>> predicate = BuildPredicate(pFilterModel);
            return Mapper.Map<IEnumerable<NS_TblSOMSightPlan>, IEnumerable<SOMSightPlanDTO>>(await SOMSightPlanRepository.GetAllSOMSightPlansAsync(predicate, pPageNumber, pPageSize));
        }

        /// <summary>
        /// Maps the whole collection and hands it to the repository together with the tenant and a
        /// source tag, then commits. The callers in this class always pass "admin_plan".
        /// </summary>
        public async Task UpdateSOMSightPlanAsync(IEnumerable<SOMSightPlanDTO> pSOMSightPlanDTO, Guid pTenantId, string source)
        {
            IEnumerable<NS_TblSOMSightPlan> mappedModel = Mapper.Map<IEnumerable<SOMSightPlanDTO>, IEnumerable<NS_TblSOMSightPlan>>(pSOMSightPlanDTO);
            await SOMSightPlanRepository.UpdateSOMSightPlanAsync(mappedModel, pTenantId, source);
            await unitOfWork.CommitAsync();
        }

        public async Task InsertSOMSightPlanAsync(SOMSightPlanDTO pSOMSightPlanDTO)
        {
            // Set to true when an existing plan loses a flag. Only then are the existing plans
            // written back before the new plan is inserted.
            var actualizoPlanes = false;
            var plans = await GetAllSOMSightPlanByTenantIdAsync(pSOMSightPlanDTO.TenantId);
            if (pSOMSightPlanDTO.IsDefault) {
                // SingleOrDefault throws InvalidOperationException if more than one stored plan of
                // the tenant has IsDefault set. The same holds for the star and highest checks
                // below.
                var defaultPlan = plans.SingleOrDefault(d => d.IsDefault);
                if (defaultPlan != null) {
                    defaultPlan.IsDefault = false;
                    actualizoPlanes = true;
                }
            }
            if (pSOMSightPlanDTO.MarkAsStar) {
                var starPlan = plans.SingleOrDefault(d => d.MarkAsStar);
                if (starPlan != null) {
                    starPlan.MarkAsStar = false;
                    actualizoPlanes = true;
                }
            }
            if (pSOMSightPlanDTO.IsHighestPlan) {
                var highestPlan = plans.SingleOrDefault(d => d.IsHighestPlan);
                if (highestPlan != null) {
                    highestPlan.IsHighestPlan = false;
                    actualizoPlanes = true;
                }
            }
            if (actualizoPlanes) {
                // UpdateSOMSightPlanAsync commits on its own, so the cleared flags and the new
                // plan are saved in two separate commits.
                await UpdateSOMSightPlanAsync(plans, pSOMSightPlanDTO.TenantId, source: "admin_plan");
            }

            // Counts the plans loaded before the insert, which places the new plan last. For
            // example, a tenant with 3 plans gives the new plan DisplayOrder 4.
            pSOMSightPlanDTO.DisplayOrder = plans.Count + 1;

            // The id returned by the repository becomes the SOMSightPlanId of every seed price
            // inserted below.
            int IdPlan = await SOMSightPlanRepository.InsertSOMSightPlanAsync(Mapper.Map<SOMSightPlanDTO, NS_TblSOMSightPlan>(pSOMSightPlanDTO));

            var ranges = Mapper.Map<IEnumerable<NS_TblDevicesByRange>, IEnumerable<DevicesByRangeDTO>>(await _devicesByRangeRepository.GetAllDevicesByRangeByTenantIdAsync(pSOMSightPlanDTO.TenantId)); 
            foreach (var item in ranges)
            {
                // One DTO is reused. It is mapped once as Annual, then its cycle is switched to
                // Monthly and it is mapped again, which gives two separate entities with Value
                // "0". For example, 3 ranges produce 6 price rows.
                RangePriceByPlanDTO priceAnnual = new RangePriceByPlanDTO();
                priceAnnual.SOMSightPlanId = IdPlan;
                priceAnnual.RangeId = item.Id;
                priceAnnual.PaymentTimeCycle = PaymentTimeCycle.Annual;
                priceAnnual.Value = "0";

                await _rangePriceByPlanRepository.InsertRangePriceByPlan(Mapper.Map<RangePriceByPlanDTO, NS_TblRangePriceByPlan>(priceAnnual));

                priceAnnual.PaymentTimeCycle = PaymentTimeCycle.Monthly;

                await _rangePriceByPlanRepository.InsertRangePriceByPlan(Mapper.Map<RangePriceByPlanDTO, NS_TblRangePriceByPlan>(priceAnnual));
            }

            // One commit covers the new plan and all of its seed prices.
            await unitOfWork.CommitAsync();
        }

        public async Task UpdateSingleSOMSightPlanAsync(SOMSightPlanDTO pSOMSightPlanDTO)
        {
            // Unlike insert, this path always writes all of the tenant's plans back, whether or
            // not any flag changed.
            var plans = await GetAllSOMSightPlanByTenantIdAsync(pSOMSightPlanDTO.TenantId);
            if (pSOMSightPlanDTO.IsDefault) {
                var defaultPlan = plans.SingleOrDefault(d => d.IsDefault);
                if (defaultPlan != null)
                    defaultPlan.IsDefault = false;
            }
            if (pSOMSightPlanDTO.MarkAsStar) {
                var starPlan = plans.SingleOrDefault(d => d.MarkAsStar);
                if(starPlan != null)
                    starPlan.MarkAsStar = false;
            }
            if (pSOMSightPlanDTO.IsHighestPlan) {
                var highestPlan = plans.SingleOrDefault(d => d.IsHighestPlan);
                if (highestPlan != null)
                    highestPlan.IsHighestPlan = false;
            }
            // The Id must belong to one of this tenant's plans, because planSingle is dereferenced
            // without a check. If the edited plan already holds a flag, the flag is cleared above
            // and then set again from the DTO here.
            var planSingle = plans.SingleOrDefault(d => d.Id == pSOMSightPlanDTO.Id);

            // Only the name, the three flags and Visible are copied; DisplayOrder and the other
            // fields keep their stored values.
            planSingle.PlanName = pSOMSightPlanDTO.PlanName;
            planSingle.IsDefault = pSOMSightPlanDTO.IsDefault;
            planSingle.IsHighestPlan = pSOMSightPlanDTO.IsHighestPlan;
            planSingle.MarkAsStar = pSOMSightPlanDTO.MarkAsStar;
            planSingle.Visible = pSOMSightPlanDTO.Visible;

            await UpdateSOMSightPlanAsync(plans, pSOMSightPlanDTO.TenantId, source: "admin_plan");
            await unitOfWork.CommitAsync();
        }

        /// <summary>
        /// Returns an empty string on success and the exception message on failure. A caller must
        /// check the string, because exceptions do not propagate.
        /// </summary>
        public async Task<string> UpdateOrderSOMSightPlanAsync(IEnumerable<SOMSightPlanDTO> plans) {
            string error = "";
            try
            {
                var plansToUpdate = new List<SOMSightPlanDTO>();
                foreach (var newplan in plans)
                {
                    // Reads each plan's stored row by Id, which is one repository call per
                    // incoming plan. Only plans whose DisplayOrder differs are collected. For
                    // example, stored orders 1, 2, 3 and incoming orders 2, 1, 3 update two plans.
                    var plan = Mapper.Map<NS_TblSOMSightPlan, SOMSightPlanDTO>(await SOMSightPlanRepository.GetSOMSightPlanById(newplan.Id));

                    if (plan.DisplayOrder != newplan.DisplayOrder)
                    {
                        plan.DisplayOrder = newplan.DisplayOrder;
                        plansToUpdate.Add(plan);
                    }
                }

                if (plansToUpdate.Count > 0) {
                    // The tenant of the first changed plan is passed for the whole batch.
                    await UpdateSOMSightPlanAsync(plansToUpdate, plansToUpdate.FirstOrDefault().TenantId, source: "admin_plan");
                    await unitOfWork.CommitAsync();
                }
            }
            catch (Exception ex) {
                error = ex.Message;
            }

            return error;
        }

        public async Task<int> GetTotalPlansByTenantAsync(FilterSOMSightPlanDTO pFilterModel)
        {
            Expression<Func<NS_TblSOMSightPlan, bool>> predicate = BuildPredicate(pFilterModel);
            // Counts with the same filter as the paged plan list.
            return await SOMSightPlanRepository.GetTotalPlansByTenantAsync(predicate);
        }

        public async Task<SOMSightPlanDTO> GetSOMSightPlanById(int pId)
        {
            return Mapper.Map<NS_TblSOMSightPlan, SOMSightPlanDTO>(await SOMSightPlanRepository.GetSOMSightPlanById(pId));
        }

        /// <summary>
        /// Builds a price grid with one entry per range of the tenant, carrying the plan name, the
        /// range bounds and both prices. The plan is looked up by pPlanId alone; the tenant is used
        /// only to choose the ranges.
        /// </summary>
        public async Task<IEnumerable<SOMSightPlanPricesByRangeDTO>> GetPricesByRange(Guid _tenantId, int pPlanId)
        {
            var response = new List<SOMSightPlanPricesByRangeDTO>();
            var plan = await GetSOMSightPlanById(pPlanId);
            var ranges = Mapper.Map<IEnumerable<NS_TblDevicesByRange>, IEnumerable<DevicesByRangeDTO>>(await _devicesByRangeRepository.GetAllDevicesByRangeByTenantIdAsync(_tenantId));
            foreach (var item in ranges)
            {
                SOMSightPlanPricesByRangeDTO rangePlanItem = new SOMSightPlanPricesByRangeDTO();
                rangePlanItem.SOMSightPlanId = pPlanId;
                rangePlanItem.PlanName = plan.PlanName;
                rangePlanItem.RangeId = item.Id;
                rangePlanItem.MinDevices = item.MinDevices;
                rangePlanItem.MaxDevices = item.MaxDevices;
                // Converts the stored price text to decimal with Convert.ToDecimal, which uses the
                // current culture. A null string converts to 0.
                rangePlanItem.ValueMontly = Convert.ToDecimal(_rangePriceByPlanRepository.GetPriceByPlanAndRangeAndPaymentTimeCycle(pPlanId, PaymentTimeCycle.Monthly, item.Id));
                rangePlanItem.ValueAnual = Convert.ToDecimal(_rangePriceByPlanRepository.GetPriceByPlanAndRangeAndPaymentTimeCycle(pPlanId, PaymentTimeCycle.Annual, item.Id));
                response.Add(rangePlanItem);
            }

            return response;
        }

        /// <summary>
        /// Upserts both prices for each entry. A missing row is created and inserted. An existing
        /// row only has its Value replaced and is not passed to the repository again, so the commit
        /// at the end is its only later step.
        /// </summary>
        public async Task SavePricesByRange(IEnumerable<SOMSightPlanPricesByRangeDTO> pPricesByRange)
        {
            foreach (var item in pPricesByRange)
            {
                var priceMontly = await _rangePriceByPlanRepository.GetRangePricePlanAsync(item.SOMSightPlanId, PaymentTimeCycle.Monthly, item.RangeId);

                if (priceMontly == null)
                {
                    priceMontly = new NS_TblRangePriceByPlan();
                    priceMontly.RangeId = item.RangeId;
                    priceMontly.SOMSightPlanId = item.SOMSightPlanId;
                    priceMontly.PaymentTimeCycle = PaymentTimeCycle.Monthly;
                    // decimal.ToString uses the current culture, which matches the culture
                    // Convert.ToDecimal uses when GetPricesByRange reads the value back.
                    priceMontly.Value = item.ValueMontly.ToString();

                    await _rangePriceByPlanRepository.InsertRangePriceByPlan(priceMontly);
                }
                else {
                    priceMontly.Value = item.ValueMontly.ToString();
                }

                var priceAnnual = await _rangePriceByPlanRepository.GetRangePricePlanAsync(item.SOMSightPlanId, PaymentTimeCycle.Annual, item.RangeId);

                if (priceAnnual == null)
                {
                    priceAnnual = new NS_TblRangePriceByPlan();
                    priceAnnual.RangeId = item.RangeId;
                    priceAnnual.SOMSightPlanId = item.SOMSightPlanId;
                    priceAnnual.PaymentTimeCycle = PaymentTimeCycle.Annual;
                    priceAnnual.Value = item.ValueAnual.ToString();

                    await _rangePriceByPlanRepository.InsertRangePriceByPlan(priceAnnual);
                }
                else {
                    priceAnnual.Value = item.ValueAnual.ToString();
                }
            }

            // A single commit saves every price inserted or changed in the loop.
            await unitOfWork.CommitAsync();
        }

        public SOMSightPlanDTO Get(int id)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<SOMSightPlanDTO> GetAll()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<SOMSightPlanDTO> Find(Expression<Func<SOMSightPlanDTO, bool>> predicate)
        {
            throw new NotImplementedException();
        }

        public void Add(SOMSightPlanDTO entity)
        {
            throw new NotImplementedException();
        }

        public void AddRange(IEnumerable<SOMSightPlanDTO> entities)
        {
            throw new NotImplementedException();
        }

        public void Remove(SOMSightPlanDTO entity)
        {
            throw new NotImplementedException();
        }

        public void RemoveRange(IEnumerable<SOMSightPlanDTO> entities)
        {
            throw new NotImplementedException();
        }

        public async Task<SOMSightPlanDTO> GetHighestPlanByTenant(Guid pTenantId)
        {
            return Mapper.Map<NS_TblSOMSightPlan, SOMSightPlanDTO>(await SOMSightPlanRepository.GetHighestPlanByTenant(pTenantId));
        }

        /// <summary>
        /// Starts from a predicate that matches every plan. Tenant equality is added when AllTenant
        /// is false, and a name substring match when PlanName is non-empty. For example, AllTenant
        /// false with PlanName "Pro" matches only that tenant's plans whose name contains "Pro".
        /// </summary>
        private Expression<Func<NS_TblSOMSightPlan, bool>> BuildPredicate(FilterSOMSightPlanDTO pModel)
        {
            var predicate = PredicateBuilder.True<NS_TblSOMSightPlan>();

            if (!pModel.AllTenant)
            {
                predicate = predicate.And(x => x.TenantId.Equals(pModel.SelectedTenantId));
            }

            if (!string.IsNullOrEmpty(pModel.PlanName))
            {
                predicate = predicate.And(x => x.PlanName.Contains(pModel.PlanName));
            }
            return predicate;
        }
    }
}
