/*
 * Builds the ASP.NET Identity user manager for Guid-keyed User entities and sets its rules once,
 * at construction. User names may contain non-alphanumeric characters, but each email must be
 * unique. Passwords need at least 8 characters with a digit, a lowercase letter and an uppercase
 * letter, and no symbol is required. New users get lockout enabled by default.
 */
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
using Microsoft.Owin.Security.DataProtection;
using SOMSightModels.Users;
using System;

namespace BelleTix
{
    // Configure the application user manager which is used in this application.
    public class ApplicationUserManager : UserManager<User, Guid>
    {
        /// <summary>
        /// The store supplies persistence. The data protection provider is optional, and without it
        /// no token provider is set.
        /// </summary>
        public ApplicationUserManager(IUserStore<User, Guid> store, IDataProtectionProvider dataProtectionProvider)
            : base(store)
        {

            // Configure validation logic for usernames
            UserValidator = new UserValidator<User, Guid>(this)
            {
                AllowOnlyAlphanumericUserNames = false,
                RequireUniqueEmail = true
            };

            // Configure validation logic for passwords
            PasswordValidator = new PasswordValidator
            {
                RequireDigit = true,
                RequiredLength = 8,
                RequireLowercase = true,
                RequireUppercase = true,
                RequireNonLetterOrDigit = false
            };

            // Configure user lockout defaults
            UserLockoutEnabledByDefault = true;

            if (dataProtectionProvider != null)
            {
                // Tokens are protected under the purpose string "ASP.NET Identity", so only a
                // protector created with that same purpose can read them back.
                UserTokenProvider = new DataProtectorTokenProvider<User, Guid>(dataProtectionProvider.Create("ASP.NET Identity"));
            }
        }
    }
}
