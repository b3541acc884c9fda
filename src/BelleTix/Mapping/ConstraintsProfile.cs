/*
 * AutoMapper maps module and submodule constraints and support tickets both ways.
 */
using AutoMapper;
using SOMSightModels;

namespace BelleTix.Mapping
{
    public class ConstraintsProfile : Profile
    {
        public ConstraintsProfile()
        {
            CreateMap<NS_tblModuleConstraint, ModuleConstraintDTO>().ReverseMap();
            CreateMap<NS_tblSubmoduleConstraint, SubModuleConstraintDTO>().ReverseMap();
            CreateMap<NS_TblSupportTickets, NS_TblSupportTicketsDTO>().ReverseMap();
            // Social listening scripts map only from entity to DTO.
            CreateMap<NS_TblScriptsSocialListening, ScriptsSocialListeningDTO>();
        }
    }
}
