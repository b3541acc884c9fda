/*
 * Creates a billing plan at PayPal and then records it locally. The subscriptions service creates
 * the remote plan first. Its plan id and first payment definition id are copied into the DTO,
 * which is then mapped to the local plan entity. The entity is stored through the repository and
 * the unit of work is committed.
 */
using System;
using System.Linq;
using PayPal.Api;
using AutoMapper;
using Plan = PayPal.Api.Plan;
using IBelleTix.Paypal;
using SOMSightModels.Payment;
using ISOMSightRepositories.Common;
using ISOMSightRepositories.Paypal;
using IBelleTix;

namespace BelleTix.Paypal
{
    public class PayPalPlanService : IPaypalPlanService
    {
        #region Dependencies
        private readonly IPayPalSubscriptionsService _payPalSubscriptionsService;
        private readonly IPayPalPlanRepository _payPalPlanRepository;
        protected IUnitOfWork unitOfWork;
        #endregion

        #region Constructor
        public PayPalPlanService(IPayPalSubscriptionsService pPaypalSubscriptionsService
            , IPayPalPlanRepository pPaypalPlanRepository, IUnitOfWork pUnitOfWork)
        {
            _payPalSubscriptionsService = pPaypalSubscriptionsService;
            _payPalPlanRepository = pPaypalPlanRepository;
            unitOfWork = pUnitOfWork;
           
        }
        #endregion

        #region Methods
        public Plan CreatePaypalBillingPlan(PaypalPlanDTO pModel)
        {

            //1. Create PayPal Plan
            var paypalPlanResponse = _payPalSubscriptionsService.CreateBillingPlan(pModel);

            // A missing id counts as failure, and the exception is thrown before anything is
            // written locally.
            if (string.IsNullOrEmpty(paypalPlanResponse.id))
            {
                throw new Exception("Was no possible create a Plan in paypal");
            }

            //2. Set PayPalPlanID
            pModel.PaypalPlanId = paypalPlanResponse.id;

            // Only the first payment definition is linked, and First() throws if either the DTO
            // list or the response list is empty.
            pModel.PaymentDefinition.First().PaypalPaymentDefinitionId = paypalPlanResponse.payment_definitions.First().id;

            //3 Save Plan in SOMSight
            var somsightPlan = Mapper.Map<PaypalPlanDTO, SOMSightModels.NS_TblPaypalPlan>(pModel);
            // The mapped child collections are cleared so that only the plan entity itself reaches
            // the repository.
            somsightPlan.NS_TblPaypalPaymentDefinition = null;
            somsightPlan.RangePriceByPlan = null;
            somsightPlan.NS_TblPaypalPaymentDefinition = null;
            _payPalPlanRepository.CreatePayPalPlan(somsightPlan);

            unitOfWork.Commit();

            // The caller gets the PayPal response, not the stored entity.
            return paypalPlanResponse;
        } 
        #endregion
    }
}
