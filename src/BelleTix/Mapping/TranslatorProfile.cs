/*
 * AutoMapper maps translator language entities to their DTO, in one direction only.
 */
using AutoMapper;
using SOMSightModels;

namespace BelleTix.Mapping
{
    public class TranslatorProfile : Profile
    {
        public TranslatorProfile()
        {
            CreateMap<NS_tblTranslatorLanguage, NS_tblTranslatorLanguageDTO>();
        }
    }
}
