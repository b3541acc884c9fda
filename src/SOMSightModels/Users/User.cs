using System;
using Microsoft.AspNet.Identity.EntityFramework;

namespace SOMSightModels.Users
{
    public class User : IdentityUser<Guid, UserLogin, UserRole, UserClaim>
    {
        public Guid TenantId { get; set; }
    }

    public class Role : IdentityRole<Guid, UserRole>
    {
    }

    public class UserRole : IdentityUserRole<Guid>
    {
    }

    public class UserLogin : IdentityUserLogin<Guid>
    {
    }

    public class UserClaim : IdentityUserClaim<Guid>
    {
    }

    public class UserDTO
    {
    }
}
