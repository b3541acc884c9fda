using Microsoft.AspNet.Identity;
using SOMSightModels.Users;
using System;

namespace BelleTix
{
    // Configure the application role manager which is used in this application.
    public class ApplicationRoleManager : RoleManager<Role, Guid>
    {
        /// <summary>
        /// Role manager keyed by Guid; all role behaviour comes from the base class and the given
        /// store.
        /// </summary>
        public ApplicationRoleManager(IRoleStore<Role, Guid> store)
            : base(store)
        {
        }
    }
}
