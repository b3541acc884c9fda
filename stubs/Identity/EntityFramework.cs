// Stand-in for Microsoft.AspNet.Identity.EntityFramework (not served): the Identity entities, and UserStore/RoleStore over an EF Core DbContext.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace Microsoft.AspNet.Identity.EntityFramework
{
    /// <summary>
    /// Unlike the library's IdentityUser, this one has no PhoneNumberConfirmed or TwoFactorEnabled
    /// property.
    /// </summary>
    public class IdentityUser<TKey, TLogin, TRole, TClaim> : IUser<TKey>
        where TLogin : IdentityUserLogin<TKey> where TRole : IdentityUserRole<TKey> where TClaim : IdentityUserClaim<TKey>
    {
        public TKey Id { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public bool EmailConfirmed { get; set; }
        public string PasswordHash { get; set; }
        public string SecurityStamp { get; set; }
        public string PhoneNumber { get; set; }
        public DateTime? LockoutEndDateUtc { get; set; }
        public bool LockoutEnabled { get; set; }
        public int AccessFailedCount { get; set; }
        // Settable: EF Core cannot assign a read-only backing field under Mono.
        public ICollection<TRole> Roles { get; private set; } = new List<TRole>();
        public ICollection<TClaim> Claims { get; private set; } = new List<TClaim>();
        public ICollection<TLogin> Logins { get; private set; } = new List<TLogin>();
    }

    public class IdentityRole<TKey, TUserRole> : IRole<TKey> where TUserRole : IdentityUserRole<TKey>
    {
        public TKey Id { get; set; }
        public string Name { get; set; }
        public ICollection<TUserRole> Users { get; private set; } = new List<TUserRole>();
    }

    public class IdentityUserRole<TKey>
    {
        public TKey UserId { get; set; }
        public TKey RoleId { get; set; }
    }

    public class IdentityUserLogin<TKey>
    {
        public string LoginProvider { get; set; }
        public string ProviderKey { get; set; }
        public TKey UserId { get; set; }
    }

    public class IdentityUserClaim<TKey>
    {
        public int Id { get; set; }
        public TKey UserId { get; set; }
        public string ClaimType { get; set; }
        public string ClaimValue { get; set; }
    }

    // Every write is saved at once (AutoSaveChanges), also saving what else the shared context holds.
    public class UserStore<TUser, TRole, TKey, TUserLogin, TUserRole, TUserClaim> : IUserPasswordStore<TUser, TKey>, IUserSecurityStampStore<TUser, TKey>,
        IUserEmailStore<TUser, TKey>, IUserRoleStore<TUser, TKey>, IUserLockoutStore<TUser, TKey>
        where TUser : IdentityUser<TKey, TUserLogin, TUserRole, TUserClaim>
        where TRole : IdentityRole<TKey, TUserRole>
        where TKey : IEquatable<TKey>
        where TUserLogin : IdentityUserLogin<TKey>, new()
        where TUserRole : IdentityUserRole<TKey>, new()
        where TUserClaim : IdentityUserClaim<TKey>, new()
    {
        /// <summary>
        /// A null context is accepted here, while the library's UserStore throws
        /// ArgumentNullException.
        /// </summary>
        public UserStore(DbContext context)
        {
            Context = context;
        }

        public DbContext Context { get; }

        public async Task CreateAsync(TUser user)
        {
            Context.Set<TUser>().Add(user);
            await Context.SaveChangesAsync();
        }

        public async Task UpdateAsync(TUser user)
        {
            Context.Entry(user).State = EntityState.Modified;
            await Context.SaveChangesAsync();
        }

        public async Task<TUser> FindByIdAsync(TKey userId)
        {
            // Only references are loaded here; the library's store also loads the user's Roles,
            // Claims and Logins collections, which are not loaded here.
            return await WithReferences(await Context.Set<TUser>().FindAsync(userId));
        }

        public async Task<TUser> FindByNameAsync(string userName)
        {
            var name = userName?.ToUpper();
            return await WithReferences(await Context.Set<TUser>().FirstOrDefaultAsync(u => u.UserName.ToUpper() == name));
        }

        public async Task<TUser> FindByEmailAsync(string email)
        {
            var upper = email?.ToUpper();
            return await WithReferences(await Context.Set<TUser>().FirstOrDefaultAsync(u => u.Email.ToUpper() == upper));
        }

        // The user's references (tenant, campaign ...) come loaded, as EF6 lazy loading gave them to the callers.
        private async Task<TUser> WithReferences(TUser user)
        {
            if (user != null)
            {
                foreach (var reference in Context.Entry(user).References)
                {
                    await reference.LoadAsync();
                }
            }
            return user;
        }

        public Task SetPasswordHashAsync(TUser user, string passwordHash)
        {
            user.PasswordHash = passwordHash;
            return Task.CompletedTask;
        }

        public Task<string> GetPasswordHashAsync(TUser user)
        {
            return Task.FromResult(user.PasswordHash);
        }

        public Task SetSecurityStampAsync(TUser user, string stamp)
        {
            user.SecurityStamp = stamp;
            return Task.CompletedTask;
        }

        public Task<string> GetSecurityStampAsync(TUser user)
        {
            return Task.FromResult(user.SecurityStamp);
        }

        public Task<string> GetEmailAsync(TUser user)
        {
            return Task.FromResult(user.Email);
        }

        public Task<bool> GetEmailConfirmedAsync(TUser user)
        {
            return Task.FromResult(user.EmailConfirmed);
        }

        public Task SetEmailConfirmedAsync(TUser user, bool confirmed)
        {
            user.EmailConfirmed = confirmed;
            return Task.CompletedTask;
        }

        public Task<bool> GetLockoutEnabledAsync(TUser user)
        {
            return Task.FromResult(user.LockoutEnabled);
        }

        public Task SetLockoutEnabledAsync(TUser user, bool enabled)
        {
            user.LockoutEnabled = enabled;
            return Task.CompletedTask;
        }

        public Task<DateTimeOffset> GetLockoutEndDateAsync(TUser user)
        {
            var end = user.LockoutEndDateUtc;
            return Task.FromResult(end.HasValue ? new DateTimeOffset(end.Value, TimeSpan.Zero) : default(DateTimeOffset));
        }

        public Task ResetAccessFailedCountAsync(TUser user)
        {
            user.AccessFailedCount = 0;
            return Task.CompletedTask;
        }

        public async Task AddToRoleAsync(TUser user, string roleName)
        {
            var role = await FindRoleAsync(roleName) ?? throw new InvalidOperationException(string.Format("Role {0} does not exist.", roleName));
            Context.Set<TUserRole>().Add(new TUserRole { UserId = user.Id, RoleId = role.Id });
        }

        public async Task RemoveFromRoleAsync(TUser user, string roleName)
        {
            var role = await FindRoleAsync(roleName);
            if (role != null)
            {
                var userId = user.Id;
                var roleId = role.Id;
                Context.Set<TUserRole>().RemoveRange(await Context.Set<TUserRole>().Where(r => r.UserId.Equals(userId) && r.RoleId.Equals(roleId)).ToListAsync());
            }
        }

        public async Task<IList<string>> GetRolesAsync(TUser user)
        {
            return await RoleNames(user).ToListAsync();
        }

        public Task<bool> IsInRoleAsync(TUser user, string roleName)
        {
            var name = roleName.ToUpper();
            return RoleNames(user).AnyAsync(r => r.ToUpper() == name);
        }

        private IQueryable<string> RoleNames(TUser user)
        {
            var userId = user.Id;
            return from userRole in Context.Set<TUserRole>()
                   where userRole.UserId.Equals(userId)
                   join role in Context.Set<TRole>() on userRole.RoleId equals role.Id
                   select role.Name;
        }

        private Task<TRole> FindRoleAsync(string roleName)
        {
            var name = roleName.ToUpper();
            return Context.Set<TRole>().FirstOrDefaultAsync(r => r.Name.ToUpper() == name);
        }
    }

    public class RoleStore<TRole, TKey, TUserRole> : IRoleStore<TRole, TKey>
        where TRole : IdentityRole<TKey, TUserRole>, new() where TUserRole : IdentityUserRole<TKey>, new()
    {
        /// <summary>
        /// A null context is accepted here, unlike the library's RoleStore, which throws
        /// ArgumentNullException.
        /// </summary>
        public RoleStore(DbContext context)
        {
            Context = context;
        }

        public DbContext Context { get; }

        public async Task CreateAsync(TRole role)
        {
            Context.Set<TRole>().Add(role);
            await Context.SaveChangesAsync();
        }

        public Task<TRole> FindByNameAsync(string roleName)
        {
            var name = roleName.ToUpper();
            return Context.Set<TRole>().FirstOrDefaultAsync(r => r.Name.ToUpper() == name);
        }
    }
}
