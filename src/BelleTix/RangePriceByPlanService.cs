/*
 * Reads plan prices for a device range and a payment cycle through the range-price repository. The
 * single-price lookup returns the stored value as the repository's string. The other reads map
 * NS_TblRangePriceByPlan entities to RangePriceByPlanDTO with the static AutoMapper Mapper.
 */
using AutoMapper;
using SOMSightModels.Payment;
using SOMSightModels.Shared;
using ISOMSightRepositories.Common;
using SOMSightRepositories.Utils;
using BelleTix;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq.Expressions;
using SOMSightModels;
using ISOMSightRepositories;
using IBelleTix;

namespace BelleTix {
    public class RangePriceByPlanService : IRangePriceByPlanService, IBaseService<RangePriceByPlanDTO>
    {
        /// <summary>
        /// Holds the repository for NS_TblRangePriceByPlan rows. Every read in this class goes
        /// through it.
        /// </summary>
        private readonly IRangePriceByPlanRepository rangePriceByPlanRepository;
        protected IUnitOfWork unitOfWork;

        public RangePriceByPlanService(IRangePriceByPlanRepository pRangePriceByPlanRepository, IUnitOfWork pUnitOfWork) {
            rangePriceByPlanRepository = pRangePriceByPlanRepository;
            unitOfWork = pUnitOfWork;
        }

        /// <summary>
        /// Passes the three keys through unchanged and returns the price text without conversion.
        /// SOMSightPlanService passes a range Id as the third argument of this same repository
        /// method and converts the text to decimal itself.
        /// </summary>
        public string GetPriceByPlanAndRangeAndPaymentTimeCycle(int pSOMSightPlanId, PaymentTimeCycle pPaymentTimeCycle, int pPlanRange)
        {
            return rangePriceByPlanRepository.GetPriceByPlanAndRangeAndPaymentTimeCycle(pSOMSightPlanId, pPaymentTimeCycle, pPlanRange);
        }

        /// <summary>
        /// Maps the one entity that the repository finds for this plan, cycle and range into a DTO.
        /// </summary>
        public async Task<RangePriceByPlanDTO> GetRangePricePlanAsync(int pSOMSightPlanId, PaymentTimeCycle pPaymentTimeCycle, int pPlanRange)
        {
            return Mapper.Map<NS_TblRangePriceByPlan, RangePriceByPlanDTO>(await rangePriceByPlanRepository.GetRangePricePlanAsync(pSOMSightPlanId, pPaymentTimeCycle, pPlanRange));
        }

        public RangePriceByPlanDTO Get(int id)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<RangePriceByPlanDTO> GetAll()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<RangePriceByPlanDTO> Find(Expression<Func<RangePriceByPlanDTO, bool>> predicate)
        {
            throw new NotImplementedException();
        }

        public void Add(RangePriceByPlanDTO entity)
        {
            throw new NotImplementedException();
        }

        public void AddRange(IEnumerable<RangePriceByPlanDTO> entities)
        {
            throw new NotImplementedException();
        }

        public void Remove(RangePriceByPlanDTO entity)
        {
            throw new NotImplementedException();
        }

        public void RemoveRange(IEnumerable<RangePriceByPlanDTO> entities)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs synchronously despite its name. It takes no plan id, so which plans' prices come
        /// back depends only on the repository's filtering by cycle and range.
        /// </summary>
        public IEnumerable<RangePriceByPlanDTO> GetRangePricePlansAsync(PaymentTimeCycle pPaymentTimeCycle, int pPlanRange)
        {
            return Mapper.Map<IEnumerable<NS_TblRangePriceByPlan>, IEnumerable<RangePriceByPlanDTO>>(rangePriceByPlanRepository.GetRangePricePlansAsync(pPaymentTimeCycle, pPlanRange));
        }
    }
}
