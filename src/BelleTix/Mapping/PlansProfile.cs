/*
 * AutoMapper maps plans, device ranges, range prices, plan modularity and tenants, each pair both
 * ways.
 */
using AutoMapper;
using SOMSightModels;
using SOMSightModels.Tenant;

namespace BelleTix.Mapping
{
    public class PlansProfile : Profile
    {
        public PlansProfile()
        {
            CreateMap<NS_TblSOMSightPlan, SOMSightPlanDTO>().ReverseMap();
            CreateMap<NS_TblDevicesByRange, DevicesByRangeDTO>().ReverseMap();
            CreateMap<NS_TblRangePriceByPlan, RangePriceByPlanDTO>().ReverseMap();
            CreateMap<NS_TblSOMSightPlanModularity, SOMSightPlanModularityDTO>().ReverseMap();
            // TenantService relies on this pair to move tenants between entity and DTO.
            CreateMap<NS_TblTenant, TenantDTO>().ReverseMap();
        }
    }
}
