/*
 * AutoMapper maps countries, states and campaigns; countries and campaigns map both ways.
 */
using AutoMapper;
using SOMSightModels;
using SOMSightModels.CRM;

namespace BelleTix.Mapping
{
    public class CRMProfile : Profile
    {
        public CRMProfile()
        {
            CreateMap<NS_TblCountry, CountryDTO>().ReverseMap();
            // A CRM country only maps into the entity, not back.
            CreateMap<CRMCountryDTO, NS_TblCountry>();
            CreateMap<NS_TblStates, StatesDTO>();
            CreateMap<NS_TblCampaign, CampaignDTO>().ReverseMap();
        }
    }
}
