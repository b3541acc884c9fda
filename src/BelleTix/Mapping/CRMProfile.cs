using AutoMapper;
using SOMSightModels;
using SOMSightModels.CRM;
using SOMSightModels.Users;

namespace BelleTix.Mapping
{
    public class CRMProfile : Profile
    {
        public CRMProfile()
        {
            CreateMap<NS_TblCountry, CountryDTO>().ReverseMap();
            CreateMap<CRMCountryDTO, NS_TblCountry>();
            CreateMap<NS_TblStates, StatesDTO>();
            CreateMap<NS_TblCampaign, CampaignDTO>().ReverseMap();
            CreateMap<User, UserDTO>();
        }
    }
}
