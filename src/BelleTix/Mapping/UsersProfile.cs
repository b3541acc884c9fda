/*
 * AutoMapper maps User to UserDTO, taking the contact name and last name and the phone number from
 * fields with other names.
 */
using AutoMapper;
using SOMSightModels.Users;

namespace BelleTix.Mapping
{
    public class UsersProfile : Profile
    {
        public UsersProfile()
        {
            CreateMap<User, UserDTO>()
                .ForMember(x => x.FirstName, o => o.MapFrom(x => x.ContactName))
                .ForMember(x => x.LastName, o => o.MapFrom(x => x.ContactLastName))
                .ForMember(x => x.Telephone, o => o.MapFrom(x => x.PhoneNumber))
                .ForMember(x => x.IdIndustry_Id, o => o.MapFrom(x => x.IdIndustry != null ? x.IdIndustry.Id : (int?)null));
        }
    }
}
