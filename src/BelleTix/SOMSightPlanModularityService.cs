/*
 * Reads plan-modularity rows and groups them by plan into plan definitions. A row ties a plan to
 * an offered module with a value. Each definition gets the plan's name and star flag, plus a list
 * of detail lines built by `GetPlanDefinitionDetails`. `GetPlansDefinition` also adds a translated
 * payment-cycle label, a price taken from the range-price service and a display order. The write
 * and delete methods make one repository call each, followed by a commit on the shared unit of
 * work.
 */
using SOMSightModels;
using SOMSightModels.Payment;
using SOMSightModels.Shared;
using SOMSightModels.Utils;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;

namespace BelleTix
{
    public class SOMSightPlanModularityService : ISOMSightPlanModularityService
    {
        private readonly ISOMSightPlanModularityRepository somsightPlanModularityRepository;
        private readonly IRangePriceByPlanService rangePriceByPlanService;
        protected IUnitOfWork unitOfWork;
        private readonly ITranslatorUtility translatorUtility;

        public SOMSightPlanModularityService(ISOMSightPlanModularityRepository pSomsightPlanModularityRepository, IRangePriceByPlanService pRangePriceByPlanService, IUnitOfWork pUnitOfWork, ITranslatorUtility pTranslatorUtility)
        {
            somsightPlanModularityRepository = pSomsightPlanModularityRepository;
            rangePriceByPlanService = pRangePriceByPlanService;
            unitOfWork = pUnitOfWork;
            translatorUtility = pTranslatorUtility;
        }

        public async Task<List<SOMSightPlanModularityDTO>> GetSOMSightPlanModularityConstraintsByTenantIdAndSOMSightPlanIdAsync(Guid pTenantId, int pSOMSightPlanId)
        {
            // Filters by both tenant and plan in the repository, then maps the rows to a list of
            // DTOs.
            return Mapper.Map<IEnumerable<NS_TblSOMSightPlanModularity>, List<SOMSightPlanModularityDTO>>(await somsightPlanModularityRepository.GetSOMSightPlanModularityConstraintsByTenantIdAndSOMSightPlanIdAsync(pTenantId, pSOMSightPlanId));
        }

        public async Task<List<SOMSightPlanModularityDTO>> GetAllSOMSightPlanModularityConstraintsByTenantIdAndSOMSightPlanIdAsync(Guid pTenantId)
        {
            // Takes only a tenant id and returns every modularity row of that tenant, with no plan
            // filter.
            return Mapper.Map<IEnumerable<NS_TblSOMSightPlanModularity>, List<SOMSightPlanModularityDTO>>(await somsightPlanModularityRepository.GetSOMSightPlanModularitiesByTenantIdAsync(pTenantId));
        }

        public IEnumerable<SOMSightPlanDefinitionDTO> GetPlansDefinition(Guid pTenantId, PaymentTimeCycle paymentCycle,
                                                                         int pPlanRange, string LanguageId)
        {
            // Synchronous fetch of every modularity row of the tenant, across all of its plans.
            var _somSightPlanModularity = somsightPlanModularityRepository.GetSOMSightPlanModularitiesByTenantId(pTenantId);
            IList<SOMSightPlanDefinitionDTO> _somSightPlanDefinitionDTO = new List<SOMSightPlanDefinitionDTO>();
            // Despite its name, the result is used directly as a sequence, not awaited. It is
            // filtered per plan in the loop below.
            var rangePricePlan = rangePriceByPlanService.GetRangePricePlansAsync(paymentCycle, pPlanRange);

            // One group per `SOMSightPlanId`. `Max` collapses each plan-level field to a single
            // value per group, and the group's rows become that plan's details.
            var _result = from N in _somSightPlanModularity
                          group N by N.SOMSightPlanId into G
                          select
                                    new
                                    {
                                        PlanId = G.Key,
                                        PlanName = G.Max(z => z.SOMSightPlan.PlanName),
                                        IsStarred = G.Max(z => z.SOMSightPlan.MarkAsStar),
                                        PlanDetails = G.ToList(),
                                        PlanOrder = G.Max(z => z.SOMSightPlan.DisplayOrder)
                                    };

            foreach (var planItem in _result)
            {
                // Range-price rows for this plan only, taken from the prices for the chosen cycle
                // and range.
                var _rangePrice = rangePricePlan.Where(x => x.SOMSightPlanId == planItem.PlanId);
                // The cycle label is the translated `Monthly` identifier for a monthly cycle; any
                // other cycle gets the `Annual` label. The price is the `Value` of the first
                // matching range row, or "0" when the plan has no price in this range.
                var _planDefinitionDTO = new SOMSightPlanDefinitionDTO
                {
                    PlanId = planItem.PlanId,
                    PlanName = planItem.PlanName,
                    IsStarred = planItem.IsStarred,
                    PlanPaymentCycleDescription = (paymentCycle == PaymentTimeCycle.Monthly) ? translatorUtility.TranslateTextByIdentifier(PaymentTimeCycle.Monthly.ToString(), LanguageId) : translatorUtility.TranslateTextByIdentifier(PaymentTimeCycle.Annual.ToString(), LanguageId),
                    PlanPaymentCycle = paymentCycle,
                    PlanRangeId = pPlanRange,
                    PlanPrice = (_rangePrice.Count() > 0) ? _rangePrice.FirstOrDefault().Value : "0",
                    PlanDefinitionDetails = GetPlanDefinitionDetails(planItem.PlanDetails),
                    PlanOrder = planItem.PlanOrder
                };

                _somSightPlanDefinitionDTO.Add(_planDefinitionDTO);
            }

            // Plans are ordered by their display order. The ordering is lazy and evaluates over
            // the list that was filled above.
            return _somSightPlanDefinitionDTO.OrderBy(p => p.PlanOrder);
        }

        public async Task<SOMSightPlanDefinitionDTO> GetPlanDefinitionByPlan(Guid pTenantId, int pPlanId)
        {
            // Rows for a single plan of the tenant.
            var _somSightPlanModularity = await somsightPlanModularityRepository.GetSOMSightPlanModularitiesByTenantAndPlan(pTenantId, pPlanId);
            // Returned as is when no rows come back, so the caller gets an empty definition rather
            // than null.
            SOMSightPlanDefinitionDTO _somSightPlanDefinitionDTO = new SOMSightPlanDefinitionDTO();

            var _result = from N in _somSightPlanModularity
                          group N by N.SOMSightPlanId into G
                          select
                                    new
                                    {
                                        PlanId = G.Key,
                                        PlanName = G.Max(z => z.SOMSightPlan.PlanName),
                                        IsStarred = G.Max(z => z.SOMSightPlan.MarkAsStar),
                                        PlanDetails = G.ToList()
                                    };

            // If more than one group came back, only the last one is kept. Price, cycle and order
            // stay unset on this path.
            foreach (var planItem in _result)
            {
                _somSightPlanDefinitionDTO = new SOMSightPlanDefinitionDTO
                {
                    PlanId = planItem.PlanId,
                    PlanName = planItem.PlanName,
                    IsStarred = planItem.IsStarred,
                    PlanDefinitionDetails = GetPlanDefinitionDetails(planItem.PlanDetails)
                };
            }

            return _somSightPlanDefinitionDTO;
        }

        /// <summary>
        /// Turns modularity rows into display lines. Each row falls into one of three cases,
        /// decided by whether its offered module belongs to a tenant and whether that module is
        /// visible.
        /// </summary>
        private IEnumerable<SOMSightPlanDefinitionDetails> GetPlanDefinitionDetails(IEnumerable<NS_TblSOMSightPlanModularity> planDetails)
        {
            IList<SOMSightPlanDefinitionDetails> _somSightPlanDefinitionDetailsDTO = new List<SOMSightPlanDefinitionDetails>();
            foreach (var item in planDetails)
            {
                // A module with no `TenantId` is listed by name only, and only when the row's
                // value is 1.
                if (!item.SOMSightOferedModule.TenantId.HasValue)
                {
                    // `int.Parse` throws on a null or non-numeric value, so rows in this branch
                    // need a numeric `Value`.
                    if (int.Parse(item.Value) == 1)
                    {
                        _somSightPlanDefinitionDetailsDTO.Add(
                            new SOMSightPlanDefinitionDetails { DetailName = item.SOMSightOferedModule.TraslatorAdministrator_NameTextIdent });
                    }
                }
                else if (item.SOMSightOferedModule.VisibilityMode.Value == RealLifeModuleVisibilityMode.Visible)
                {
                    // A tenant module whose `VisibilityMode` is `Visible` follows the same rule.
                    // Reading `.Value` requires `VisibilityMode` to be set for every tenant
                    // module.
                    if (int.Parse(item.Value) == 1)
                    {
                        _somSightPlanDefinitionDetailsDTO.Add(
                            new SOMSightPlanDefinitionDetails { DetailName = item.SOMSightOferedModule.TraslatorAdministrator_NameTextIdent });
                    }
                }
                else if (item.Value != null)
                {
                    // Other tenant modules with a non-null value list the name text identifier
                    // followed by that value. For example, a value of "5" gives the identifier, a
                    // space and "5".
                    _somSightPlanDefinitionDetailsDTO.Add(
                           new SOMSightPlanDefinitionDetails { DetailName = item.SOMSightOferedModule.TraslatorAdministrator_NameTextIdent + " " + item.Value });
                }
            }

            return _somSightPlanDefinitionDetailsDTO;
        }


        public async Task InsertSOMSightPlanModularityAsync(IEnumerable<SOMSightPlanModularityDTO> pSOMSightPlanDTO)
        {
            //mapeo a entity
            var _SOMSightPlanModularity = Mapper.Map<IEnumerable<SOMSightPlanModularityDTO>, IEnumerable<NS_TblSOMSightPlanModularity>>(pSOMSightPlanDTO);
            await somsightPlanModularityRepository.InsertSOMSightPlanModularityAsync(_SOMSightPlanModularity);
            // Commits once after the repository has been handed the whole mapped set.
            await unitOfWork.CommitAsync();
        }

        public async Task DeleteSOMSightPlanModularitByTenantIdyAsync(Guid pTenantId)
        {
            await somsightPlanModularityRepository.DeleteSOMSightPlanModulariByTenantIdyAsync(pTenantId);
            // Removes the tenant's modularity rows through the repository, then commits.
            await unitOfWork.CommitAsync();
        }

        public async Task DeleteSOMSightPlanModulariByTenantIdyAndOferedModuleIdAsync(Guid pTenantId, int pOferedModuleId)
        {
            await somsightPlanModularityRepository.DeleteSOMSightPlanModulariByTenantIdyAndOferedModuleIdAsync(pTenantId, pOferedModuleId);
            // Narrower delete: only the tenant's rows for one offered module, followed by a
            // commit.
            await unitOfWork.CommitAsync();
        }


        public void Add(SOMSightPlanModularityDTO entity)
        {
            throw new NotImplementedException();
        }

        public void AddRange(IEnumerable<SOMSightPlanModularityDTO> entities)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<SOMSightPlanModularityDTO> Find(System.Linq.Expressions.Expression<Func<SOMSightPlanModularityDTO, bool>> predicate)
        {
            throw new NotImplementedException();
        }

        public SOMSightPlanModularityDTO Get(int id)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<SOMSightPlanModularityDTO> GetAll()
        {
            throw new NotImplementedException();
        }

        public void Remove(SOMSightPlanModularityDTO entity)
        {
            throw new NotImplementedException();
        }

        public void RemoveRange(IEnumerable<SOMSightPlanModularityDTO> entities)
        {
            throw new NotImplementedException();
        }
    }
}
