// Stand-in for Microsoft.Owin.Security and Microsoft.Owin.Security.DataProtection (not served): the sign-in holder and data protection (AES + HMAC; DPAPI is Windows-only).
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.Owin.Security
{
    public interface IAuthenticationManager
    {
        void SignIn(params ClaimsIdentity[] identities);
        void SignOut(params string[] authenticationTypes);
    }

    // Holds the signed-in identity in place of the authentication cookie.
    public class AuthenticationManager : IAuthenticationManager
    {
        public ClaimsPrincipal User { get; private set; }

        /// <summary>
        /// The identities take effect at once in User. OWIN only records a sign-in grant for the
        /// response, so there the current request's user stays as it was.
        /// </summary>
        public void SignIn(params ClaimsIdentity[] identities)
        {
            User = new ClaimsPrincipal(identities);
        }

        /// <summary>
        /// authenticationTypes is ignored and the whole principal is dropped, where OWIN records a
        /// revoke for only the named types.
        /// </summary>
        public void SignOut(params string[] authenticationTypes)
        {
            User = null;
        }
    }
}

namespace Microsoft.Owin.Security.DataProtection
{
    public interface IDataProtectionProvider
    {
        IDataProtector Create(params string[] purposes);
    }

    public interface IDataProtector
    {
        byte[] Protect(byte[] userData);
        byte[] Unprotect(byte[] protectedData);
    }

    // Keys come from a random key made once per process, so protected data does not outlive the process.
    public class DpapiDataProtectionProvider : IDataProtectionProvider
    {
        private static readonly byte[] ProcessKey = NewKey();
        private readonly string appName;

        public DpapiDataProtectionProvider(string appName)
        {
            this.appName = appName;
        }

        public IDataProtector Create(params string[] purposes)
        {
            return new Protector(string.Join("\0", new[] { appName }.Concat(purposes)));
        }

        private static byte[] NewKey()
        {
            var key = new byte[32];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(key);
            }
            return key;
        }

        // Output: 16-byte IV, AES-CBC cipher text, HMAC-SHA256 of both.
        private class Protector : IDataProtector
        {
            private readonly byte[] encryptionKey;
            private readonly byte[] macKey;

            public Protector(string purpose)
            {
                using (var hmac = new HMACSHA256(ProcessKey))
                {
                    encryptionKey = hmac.ComputeHash(Encoding.UTF8.GetBytes("encryption\0" + purpose));
                    macKey = hmac.ComputeHash(Encoding.UTF8.GetBytes("mac\0" + purpose));
                }
            }

            public byte[] Protect(byte[] userData)
            {
                using (var aes = Aes.Create())
                using (var encryptor = aes.CreateEncryptor(encryptionKey, aes.IV))
                {
                    var body = aes.IV.Concat(encryptor.TransformFinalBlock(userData, 0, userData.Length)).ToArray();
                    return body.Concat(Mac(body)).ToArray();
                }
            }

            public byte[] Unprotect(byte[] protectedData)
            {
                var body = protectedData.Take(protectedData.Length - 32).ToArray();
                if (body.Length < 32 || Mac(body).Zip(protectedData.Skip(body.Length), (a, b) => a ^ b).Aggregate(0, (s, d) => s | d) != 0)
                {
                    throw new CryptographicException("The protected data is invalid.");
                }
                using (var aes = Aes.Create())
                using (var decryptor = aes.CreateDecryptor(encryptionKey, body.Take(16).ToArray()))
                {
                    return decryptor.TransformFinalBlock(body, 16, body.Length - 16);
                }
            }

            private byte[] Mac(byte[] data)
            {
                using (var hmac = new HMACSHA256(macKey))
                {
                    return hmac.ComputeHash(data);
                }
            }
        }
    }
}
