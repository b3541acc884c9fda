/*
 * Builds random codes from a prefix followed by given counts of letters and digits.
 */
using System;
using System.Text;
using IBelleTix;

namespace BelleTix.Utils
{
    /// <summary>Makes codes: the prefix, then random capital letters, then random digits.</summary>
    public class CodeGenerator : ICodeGenerator
    {
        /// <summary>
        /// One shared generator, so codes made close together do not repeat a seed.
        /// </summary>
        private static readonly Random random = new Random();

        public string GenerateCode(string pPrefix, int pLetters, int pDigits)
        {
            var _code = new StringBuilder(pPrefix);
            // Random is not thread-safe, so the shared instance is used under a lock.
            lock (random)
            {
                for (int i = 0; i < pLetters; i++)
                {
                    // Next(26) gives 0 to 25, which maps to 'A' through 'Z'. For example,
                    // GenerateCode("PC", 2, 3) could give "PCQK407"; counts of zero leave only the
                    // prefix.
                    _code.Append((char)('A' + random.Next(26)));
                }

                for (int i = 0; i < pDigits; i++)
                {
                    _code.Append((char)('0' + random.Next(10)));
                }
            }

            return _code.ToString();
        }
    }
}
