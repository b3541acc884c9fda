using System;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using SOMSightModels.Users;

namespace BelleTix
{
    // Configure the application sign-in manager which is used in this application.
    public class ApplicationSignInManager : SignInManager<User, Guid>
    {
        /// <summary>
        /// Takes the application user manager, so sign-in works against the same Guid-keyed users
        /// and its validation and lockout settings.
        /// </summary>
        public ApplicationSignInManager(ApplicationUserManager userManager, IAuthenticationManager authenticationManager)
            : base(userManager, authenticationManager)
        {
        }
    }
}
