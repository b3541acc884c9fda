// Stand-in for Microsoft.AspNet.Identity.Owin (not served): SignInManager, SignInStatus and DataProtectorTokenProvider.
using System;
using System.Globalization;
using System.IO;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.DataProtection;

namespace Microsoft.AspNet.Identity.Owin
{
    public enum SignInStatus
    {
        Success,
        LockedOut,
        RequiresVerification,
        Failure
    }

    public class SignInManager<TUser, TKey> where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        public SignInManager(UserManager<TUser, TKey> userManager, IAuthenticationManager authenticationManager)
        {
            UserManager = userManager;
            AuthenticationManager = authenticationManager;
        }

        public UserManager<TUser, TKey> UserManager { get; set; }

        public IAuthenticationManager AuthenticationManager { get; set; }

        /// <summary>
        /// Unlike ASP.NET Identity, this stub never records a failed attempt or returns LockedOut
        /// after a wrong password, even with shouldLockout true. It never returns
        /// RequiresVerification, and it ignores isPersistent when signing in.
        /// </summary>
        public async Task<SignInStatus> PasswordSignInAsync(string userName, string password, bool isPersistent, bool shouldLockout)
        {
            var user = await UserManager.FindByNameAsync(userName);
            if (user == null)
            {
                return SignInStatus.Failure;
            }
            if (await UserManager.IsLockedOutAsync(user.Id))
            {
                return SignInStatus.LockedOut;
            }
            if (await UserManager.CheckPasswordAsync(user, password))
            {
                await UserManager.ResetAccessFailedCountAsync(user.Id);
                var identity = new ClaimsIdentity("ApplicationCookie", ClaimTypes.Name, ClaimTypes.Role);
                identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, Convert.ToString(user.Id, CultureInfo.InvariantCulture)));
                identity.AddClaim(new Claim(ClaimTypes.Name, user.UserName));
                foreach (var role in await UserManager.GetRolesAsync(user.Id))
                {
                    identity.AddClaim(new Claim(ClaimTypes.Role, role));
                }
                AuthenticationManager.SignIn(identity);
                return SignInStatus.Success;
            }
            return SignInStatus.Failure;
        }
    }

    // A token is the protected (creation time, user id, purpose, security stamp): it fails for another user or purpose,
    // once the password (hence the stamp) has changed, and after TokenLifespan.
    public class DataProtectorTokenProvider<TUser, TKey> : IUserTokenProvider<TUser, TKey> where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        public DataProtectorTokenProvider(IDataProtector protector)
        {
            Protector = protector;
            TokenLifespan = TimeSpan.FromDays(1);
        }

        public IDataProtector Protector { get; }

        public TimeSpan TokenLifespan { get; set; }

        public async Task<string> GenerateAsync(string purpose, UserManager<TUser, TKey> manager, TUser user)
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(DateTimeOffset.UtcNow.UtcTicks);
                writer.Write(Convert.ToString(user.Id, CultureInfo.InvariantCulture));
                writer.Write(purpose);
                writer.Write(await manager.GetSecurityStampAsync(user.Id) ?? "");
            }
            return Convert.ToBase64String(Protector.Protect(stream.ToArray()));
        }

        public async Task<bool> ValidateAsync(string purpose, string token, UserManager<TUser, TKey> manager, TUser user)
        {
            try
            {
                using (var reader = new BinaryReader(new MemoryStream(Protector.Unprotect(Convert.FromBase64String(token)))))
                {
                    return new DateTimeOffset(reader.ReadInt64(), TimeSpan.Zero) + TokenLifespan >= DateTimeOffset.UtcNow
                        && reader.ReadString() == Convert.ToString(user.Id, CultureInfo.InvariantCulture)
                        && reader.ReadString() == purpose
                        && reader.ReadString() == (await manager.GetSecurityStampAsync(user.Id) ?? "");
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
