/*
 * Returns the CRMConnectionString app setting unchanged, or null when the setting is absent.
 */
using System.Configuration;

namespace BelleTix.Utils
{
    public class CRMProvider : ICRMProvider
    {
        public string GetCRMconnectionStrings()
        {
            return ConfigurationManager.AppSettings["CRMConnectionString"];
        }
    }
}
