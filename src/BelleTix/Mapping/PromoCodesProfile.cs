/*
 * AutoMapper maps promo code entities to DTOs, and PayPal plan DTOs into entities.
 */
using AutoMapper;
using SOMSightModels;
using SOMSightModels.Payment;
using SOMSightModels.PromoCodes;

namespace BelleTix.Mapping
{
    public class PromoCodesProfile : Profile
    {
        public PromoCodesProfile()
        {
            CreateMap<NS_TblPromoCodes, PromoCodesDTO>();
            CreateMap<PaypalPlanDTO, NS_TblPaypalPlan>();
        }
    }
}
