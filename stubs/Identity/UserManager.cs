// Stand-in for Microsoft.AspNet.Identity (not served): UserManager (PBKDF2 password hashes, tokens, roles, lockout), RoleManager and the sync extensions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
    public class UserManager<TUser, TKey> where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        private const string ConfirmationPurpose = "Confirmation";
        private const string ResetPasswordPurpose = "ResetPassword";

        public UserManager(IUserStore<TUser, TKey> store)
        {
            Store = store;
            UserValidator = new UserValidator<TUser, TKey>(this);
            PasswordValidator = new PasswordValidator { RequiredLength = 6 };
        }

        protected IUserStore<TUser, TKey> Store { get; }
        /// <summary>
        /// Where the store lacks one of these interfaces, the cast throws InvalidCastException on
        /// first use. ASP.NET Identity throws NotSupportedException naming the missing store
        /// interface.
        /// </summary>
        internal IUserEmailStore<TUser, TKey> EmailStore => (IUserEmailStore<TUser, TKey>)Store;
        private IUserPasswordStore<TUser, TKey> PasswordStore => (IUserPasswordStore<TUser, TKey>)Store;
        private IUserSecurityStampStore<TUser, TKey> StampStore => (IUserSecurityStampStore<TUser, TKey>)Store;
        private IUserRoleStore<TUser, TKey> RoleStore => (IUserRoleStore<TUser, TKey>)Store;
        private IUserLockoutStore<TUser, TKey> LockoutStore => (IUserLockoutStore<TUser, TKey>)Store;

        public UserValidator<TUser, TKey> UserValidator { get; set; }
        public PasswordValidator PasswordValidator { get; set; }
        public bool UserLockoutEnabledByDefault { get; set; }
        /// <summary>
        /// With no provider set, token generation and validation below fail with
        /// NullReferenceException. ASP.NET Identity throws NotSupportedException saying no
        /// IUserTokenProvider is registered.
        /// </summary>
        public IUserTokenProvider<TUser, TKey> UserTokenProvider { get; set; }
        public IIdentityMessageService EmailService { get; set; }

        #region users

        public async Task<IdentityResult> CreateAsync(TUser user, string password)
        {
            var result = await UpdatePasswordAsync(user, password);
            if (!result.Succeeded)
            {
                return result;
            }
            result = await UserValidator.ValidateAsync(user);
            if (!result.Succeeded)
            {
                return result;
            }
            await LockoutStore.SetLockoutEnabledAsync(user, UserLockoutEnabledByDefault);
            await Store.CreateAsync(user);
            return IdentityResult.Success;
        }

        public async Task<IdentityResult> UpdateAsync(TUser user)
        {
            var result = await UserValidator.ValidateAsync(user);
            if (result.Succeeded)
            {
                await Store.UpdateAsync(user);
            }
            return result;
        }

        public Task<TUser> FindByIdAsync(TKey userId)
        {
            return Store.FindByIdAsync(userId);
        }

        public Task<TUser> FindByNameAsync(string userName)
        {
            return Store.FindByNameAsync(userName);
        }

        public Task<TUser> FindByEmailAsync(string email)
        {
            return EmailStore.FindByEmailAsync(email);
        }

        private async Task<TUser> GetUserAsync(TKey userId)
        {
            return await FindByIdAsync(userId) ?? throw new InvalidOperationException("UserId not found.");
        }

        #endregion

        #region passwords

        /// <summary>
        /// ASP.NET Identity returns false for a null user, while here the null is handed on to the
        /// store.
        /// </summary>
        public async Task<bool> CheckPasswordAsync(TUser user, string password)
        {
            var hash = await PasswordStore.GetPasswordHashAsync(user);
            return hash != null && VerifyHashedPassword(hash, password);
        }

        public async Task<IdentityResult> AddPasswordAsync(TKey userId, string password)
        {
            var user = await GetUserAsync(userId);
            if (await PasswordStore.GetPasswordHashAsync(user) != null)
            {
                return IdentityResult.Failed("User already has a password set.");
            }
            var result = await UpdatePasswordAsync(user, password);
            return result.Succeeded ? await UpdateAsync(user) : result;
        }

        public async Task<IdentityResult> RemovePasswordAsync(TKey userId)
        {
            var user = await GetUserAsync(userId);
            await PasswordStore.SetPasswordHashAsync(user, null);
            await StampStore.SetSecurityStampAsync(user, Guid.NewGuid().ToString());
            return await UpdateAsync(user);
        }

        public async Task<IdentityResult> ResetPasswordAsync(TKey userId, string token, string newPassword)
        {
            var user = await GetUserAsync(userId);
            if (!await UserTokenProvider.ValidateAsync(ResetPasswordPurpose, token, this, user))
            {
                return IdentityResult.Failed("Invalid token.");
            }
            var result = await UpdatePasswordAsync(user, newPassword);
            return result.Succeeded ? await UpdateAsync(user) : result;
        }

        private async Task<IdentityResult> UpdatePasswordAsync(TUser user, string password)
        {
            var result = await PasswordValidator.ValidateAsync(password);
            if (result.Succeeded)
            {
                await PasswordStore.SetPasswordHashAsync(user, HashPassword(password));
                await StampStore.SetSecurityStampAsync(user, Guid.NewGuid().ToString());
            }
            return result;
        }

        // The ASP.NET Identity v2 format: 0x00, 16-byte salt, 32-byte PBKDF2-HMAC-SHA1 subkey (1000 iterations), base64.
        private static string HashPassword(string password)
        {
            using (var kdf = new Rfc2898DeriveBytes(password, 16, 1000))
            {
                return Convert.ToBase64String(new byte[1].Concat(kdf.Salt).Concat(kdf.GetBytes(32)).ToArray());
            }
        }

        private static bool VerifyHashedPassword(string hashedPassword, string password)
        {
            var bytes = Convert.FromBase64String(hashedPassword);
            if (bytes.Length != 49 || bytes[0] != 0)
            {
                return false;
            }
            using (var kdf = new Rfc2898DeriveBytes(password, bytes.Skip(1).Take(16).ToArray(), 1000))
            {
                return kdf.GetBytes(32).Zip(bytes.Skip(17), (a, b) => a ^ b).Aggregate(0, (s, d) => s | d) == 0;
            }
        }

        #endregion

        #region tokens and e-mail

        public async Task<string> GetSecurityStampAsync(TKey userId)
        {
            return await StampStore.GetSecurityStampAsync(await GetUserAsync(userId));
        }

        public async Task<string> GenerateEmailConfirmationTokenAsync(TKey userId)
        {
            return await UserTokenProvider.GenerateAsync(ConfirmationPurpose, this, await GetUserAsync(userId));
        }

        public async Task<string> GeneratePasswordResetTokenAsync(TKey userId)
        {
            return await UserTokenProvider.GenerateAsync(ResetPasswordPurpose, this, await GetUserAsync(userId));
        }

        public async Task<IdentityResult> ConfirmEmailAsync(TKey userId, string token)
        {
            var user = await GetUserAsync(userId);
            if (!await UserTokenProvider.ValidateAsync(ConfirmationPurpose, token, this, user))
            {
                return IdentityResult.Failed("Invalid token.");
            }
            await EmailStore.SetEmailConfirmedAsync(user, true);
            return await UpdateAsync(user);
        }

        public async Task<bool> IsEmailConfirmedAsync(TKey userId)
        {
            return await EmailStore.GetEmailConfirmedAsync(await GetUserAsync(userId));
        }

        public async Task SendEmailAsync(TKey userId, string subject, string body)
        {
            if (EmailService != null)
            {
                var destination = await EmailStore.GetEmailAsync(await GetUserAsync(userId));
                await EmailService.SendAsync(new IdentityMessage { Destination = destination, Subject = subject, Body = body });
            }
        }

        #endregion

        #region roles

        public async Task<IdentityResult> AddToRoleAsync(TKey userId, string role)
        {
            var user = await GetUserAsync(userId);
            if (await RoleStore.IsInRoleAsync(user, role))
            {
                return IdentityResult.Failed("User already in role.");
            }
            await RoleStore.AddToRoleAsync(user, role);
            return await UpdateAsync(user);
        }

        public async Task<IdentityResult> RemoveFromRoleAsync(TKey userId, string role)
        {
            var user = await GetUserAsync(userId);
            if (!await RoleStore.IsInRoleAsync(user, role))
            {
                return IdentityResult.Failed("User is not in role.");
            }
            await RoleStore.RemoveFromRoleAsync(user, role);
            return await UpdateAsync(user);
        }

        public async Task<IList<string>> GetRolesAsync(TKey userId)
        {
            return await RoleStore.GetRolesAsync(await GetUserAsync(userId));
        }

        #endregion

        #region lockout

        public async Task<bool> IsLockedOutAsync(TKey userId)
        {
            var user = await GetUserAsync(userId);
            return await LockoutStore.GetLockoutEnabledAsync(user) && await LockoutStore.GetLockoutEndDateAsync(user) > DateTimeOffset.UtcNow;
        }

        /// <summary>
        /// This manager has no AccessFailedAsync or SetLockoutEndDateAsync, so nothing here raises
        /// the failed count or sets a lockout end. IsLockedOutAsync only reflects what the store
        /// already holds.
        /// </summary>
        public async Task<IdentityResult> ResetAccessFailedCountAsync(TKey userId)
        {
            var user = await GetUserAsync(userId);
            await LockoutStore.ResetAccessFailedCountAsync(user);
            return await UpdateAsync(user);
        }

        #endregion
    }

    public class RoleManager<TRole, TKey> where TRole : class, IRole<TKey> where TKey : IEquatable<TKey>
    {
        public RoleManager(IRoleStore<TRole, TKey> store)
        {
            Store = store;
        }

        protected IRoleStore<TRole, TKey> Store { get; }

        public async Task<IdentityResult> CreateAsync(TRole role)
        {
            if (string.IsNullOrWhiteSpace(role.Name))
            {
                return IdentityResult.Failed("Name cannot be null or empty.");
            }
            if (await Store.FindByNameAsync(role.Name) != null)
            {
                return IdentityResult.Failed(string.Format("Name {0} is already taken.", role.Name));
            }
            await Store.CreateAsync(role);
            return IdentityResult.Success;
        }
    }

    public static class UserManagerExtensions
    {
        // As ASP.NET Identity does: the async call runs on the thread pool and is waited for.
        private static T Run<T>(Func<Task<T>> call)
        {
            return Task.Run(call).GetAwaiter().GetResult();
        }

        public static TUser FindById<TUser, TKey>(this UserManager<TUser, TKey> manager, TKey userId)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return Run(() => manager.FindByIdAsync(userId));
        }

        public static TUser FindByEmail<TUser, TKey>(this UserManager<TUser, TKey> manager, string email)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return Run(() => manager.FindByEmailAsync(email));
        }

        public static IdentityResult Update<TUser, TKey>(this UserManager<TUser, TKey> manager, TUser user)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return Run(() => manager.UpdateAsync(user));
        }

        public static IdentityResult ConfirmEmail<TUser, TKey>(this UserManager<TUser, TKey> manager, TKey userId, string token)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return Run(() => manager.ConfirmEmailAsync(userId, token));
        }

        public static IdentityResult AddPassword<TUser, TKey>(this UserManager<TUser, TKey> manager, TKey userId, string password)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return Run(() => manager.AddPasswordAsync(userId, password));
        }

        public static IdentityResult RemovePassword<TUser, TKey>(this UserManager<TUser, TKey> manager, TKey userId)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return Run(() => manager.RemovePasswordAsync(userId));
        }

        public static IList<string> GetRoles<TUser, TKey>(this UserManager<TUser, TKey> manager, TKey userId)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return Run(() => manager.GetRolesAsync(userId));
        }

        public static IdentityResult AddToRole<TUser, TKey>(this UserManager<TUser, TKey> manager, TKey userId, string role)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return Run(() => manager.AddToRoleAsync(userId, role));
        }

        public static IdentityResult RemoveFromRole<TUser, TKey>(this UserManager<TUser, TKey> manager, TKey userId, string role)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return Run(() => manager.RemoveFromRoleAsync(userId, role));
        }
    }
}
