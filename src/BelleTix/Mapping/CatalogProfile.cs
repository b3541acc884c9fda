/*
 * AutoMapper maps the catalog: submodules, module order, offered modules, translation
 * classifications, the CRM queue and temporary users. Most pairs map both ways through ReverseMap.
 */
using AutoMapper;
using SOMSightModels;
using SOMSightModels.Users;

namespace BelleTix.Mapping
{
    public class CatalogProfile : Profile
    {
        public CatalogProfile()
        {
            // One way only, from entity to DTO.
            CreateMap<NS_tblSubModule, SubModuleDTO>();
            CreateMap<NS_tblModuleOrder, ModuleOrderDTO>().ReverseMap();
            CreateMap<NS_tblModuleDefaultSubModule, ModuleDefaultSubModuleDTO>().ReverseMap();
            CreateMap<NS_TblSOMSightOfferedModule, SOMSightOfferedModuleDTO>().ReverseMap();
            CreateMap<NS_TblSOMSightOfferedModuleOrder, SOMSightOfferedModuleOrderDTO>().ReverseMap();
            CreateMap<NS_TblTranslationClassification, TranslationClassificationDTO>().ReverseMap();
            CreateMap<NS_TblCRMQueue, CRMQueueDTO>().ReverseMap();
            // This pair runs the other way: from the DTO into the NS_TblUsersTemp entity.
            CreateMap<TempUserDTO, NS_TblUsersTemp>();
        }
    }
}
