// Stand-in for Microsoft.AspNet.Identity (not served): results, validators, messages, token-provider and store interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
    public interface IUser<out TKey>
    {
        TKey Id { get; }
        string UserName { get; set; }
    }

    public interface IRole<out TKey>
    {
        TKey Id { get; }
        string Name { get; set; }
    }

    public class IdentityResult
    {
        private IdentityResult(bool succeeded, IEnumerable<string> errors)
        {
            Succeeded = succeeded;
            Errors = errors;
        }

        public static IdentityResult Success { get; } = new IdentityResult(true, new string[0]);

        public bool Succeeded { get; }

        public IEnumerable<string> Errors { get; }

        public static IdentityResult Failed(params string[] errors)
        {
            return new IdentityResult(false, errors);
        }

        internal static IdentityResult From(List<string> errors)
        {
            return errors.Count == 0 ? Success : Failed(string.Join(" ", errors));
        }
    }

    public class IdentityMessage
    {
        public string Destination { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public interface IIdentityMessageService
    {
        Task SendAsync(IdentityMessage message);
    }

    public interface IUserTokenProvider<TUser, TKey> where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        Task<string> GenerateAsync(string purpose, UserManager<TUser, TKey> manager, TUser user);
        Task<bool> ValidateAsync(string purpose, string token, UserManager<TUser, TKey> manager, TUser user);
    }

    /// <summary>
    /// The library's IUserStore also has DeleteAsync and extends IDisposable; this stub has
    /// neither.
    /// </summary>
    public interface IUserStore<TUser, in TKey>
    {
        Task CreateAsync(TUser user);
        Task UpdateAsync(TUser user);
        Task<TUser> FindByIdAsync(TKey userId);
        Task<TUser> FindByNameAsync(string userName);
    }

    public interface IUserPasswordStore<TUser, in TKey> : IUserStore<TUser, TKey>
    {
        Task SetPasswordHashAsync(TUser user, string passwordHash);
        Task<string> GetPasswordHashAsync(TUser user);
    }

    public interface IUserSecurityStampStore<TUser, in TKey> : IUserStore<TUser, TKey>
    {
        Task SetSecurityStampAsync(TUser user, string stamp);
        Task<string> GetSecurityStampAsync(TUser user);
    }

    public interface IUserEmailStore<TUser, in TKey> : IUserStore<TUser, TKey>
    {
        Task<string> GetEmailAsync(TUser user);
        Task<bool> GetEmailConfirmedAsync(TUser user);
        Task SetEmailConfirmedAsync(TUser user, bool confirmed);
        Task<TUser> FindByEmailAsync(string email);
    }

    public interface IUserRoleStore<TUser, in TKey> : IUserStore<TUser, TKey>
    {
        Task AddToRoleAsync(TUser user, string roleName);
        Task RemoveFromRoleAsync(TUser user, string roleName);
        Task<IList<string>> GetRolesAsync(TUser user);
        Task<bool> IsInRoleAsync(TUser user, string roleName);
    }

    /// <summary>
    /// The library's lockout store also has SetLockoutEndDateAsync, IncrementAccessFailedCountAsync
    /// and GetAccessFailedCountAsync, which this stub lacks.
    /// </summary>
    public interface IUserLockoutStore<TUser, in TKey> : IUserStore<TUser, TKey>
    {
        Task<bool> GetLockoutEnabledAsync(TUser user);
        Task SetLockoutEnabledAsync(TUser user, bool enabled);
        Task<DateTimeOffset> GetLockoutEndDateAsync(TUser user);
        Task ResetAccessFailedCountAsync(TUser user);
    }

    /// <summary>
    /// The library's IRoleStore also has UpdateAsync, DeleteAsync and FindByIdAsync.
    /// </summary>
    public interface IRoleStore<TRole, in TKey>
    {
        Task CreateAsync(TRole role);
        Task<TRole> FindByNameAsync(string roleName);
    }

    public class UserValidator<TUser, TKey> where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        private readonly UserManager<TUser, TKey> manager;

        public UserValidator(UserManager<TUser, TKey> manager)
        {
            this.manager = manager;
            AllowOnlyAlphanumericUserNames = true;
        }

        public bool AllowOnlyAlphanumericUserNames { get; set; }

        public bool RequireUniqueEmail { get; set; }

        public async Task<IdentityResult> ValidateAsync(TUser item)
        {
            var errors = new List<string>();
            if (string.IsNullOrWhiteSpace(item.UserName))
            {
                errors.Add("Name cannot be null or empty.");
            }
            else
            {
                if (AllowOnlyAlphanumericUserNames && !Regex.IsMatch(item.UserName, @"^[A-Za-z0-9@_\.]+$"))
                {
                    errors.Add(string.Format("User name {0} is invalid, can only contain letters or digits.", item.UserName));
                }
                var owner = await manager.FindByNameAsync(item.UserName);
                if (owner != null && !owner.Id.Equals(item.Id))
                {
                    errors.Add(string.Format("Name {0} is already taken.", item.UserName));
                }
            }
            if (RequireUniqueEmail)
            {
                var email = await manager.EmailStore.GetEmailAsync(item);
                if (string.IsNullOrWhiteSpace(email))
                {
                    errors.Add("Email cannot be null or empty.");
                }
                else
                {
                    try
                    {
                        new MailAddress(email);
                        var owner = await manager.FindByEmailAsync(email);
                        if (owner != null && !owner.Id.Equals(item.Id))
                        {
                            errors.Add(string.Format("Email '{0}' is already taken.", email));
                        }
                    }
                    catch (FormatException)
                    {
                        errors.Add(string.Format("Email '{0}' is invalid.", email));
                    }
                }
            }
            return IdentityResult.From(errors);
        }
    }

    public class PasswordValidator
    {
        public int RequiredLength { get; set; }
        public bool RequireNonLetterOrDigit { get; set; }
        public bool RequireDigit { get; set; }
        public bool RequireLowercase { get; set; }
        public bool RequireUppercase { get; set; }

        public Task<IdentityResult> ValidateAsync(string item)
        {
            Func<char, bool> digit = c => c >= '0' && c <= '9';
            Func<char, bool> lower = c => c >= 'a' && c <= 'z';
            Func<char, bool> upper = c => c >= 'A' && c <= 'Z';
            var errors = new List<string>();
            // A null password throws NullReferenceException here, while the library's
            // PasswordValidator throws ArgumentNullException.
            if (item.Length < RequiredLength)
            {
                errors.Add(string.Format("Passwords must be at least {0} characters.", RequiredLength));
            }
            if (RequireNonLetterOrDigit && item.All(c => digit(c) || lower(c) || upper(c)))
            {
                errors.Add("Passwords must have at least one non letter or digit character.");
            }
            if (RequireDigit && !item.Any(digit))
            {
                errors.Add("Passwords must have at least one digit ('0'-'9').");
            }
            if (RequireLowercase && !item.Any(lower))
            {
                errors.Add("Passwords must have at least one lowercase ('a'-'z').");
            }
            if (RequireUppercase && !item.Any(upper))
            {
                errors.Add("Passwords must have at least one uppercase ('A'-'Z').");
            }
            return Task.FromResult(IdentityResult.From(errors));
        }
    }
}
