/*
 * Each method reads one appSettings entry. Missing keys come back as null, except where noted
 * below.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using SOMSightModels.Utils;

namespace BelleTix.Utils
{
    /// <summary>
    /// Reads the application settings (appSettings of the caller's config file).
    /// </summary>
    public class ConfigUtility : IConfigUtility
    {
        public string GetSiteBasePathImages(string pSubdomain)
        {
            // The setting is a format string; {0} becomes the subdomain, so "images/{0}" with
            // "acme" gives "images/acme".
            return string.Format(ConfigurationManager.AppSettings["SiteBasePathImages"], pSubdomain);
        }

        /// <summary>
        /// Like the next two getters, this returns the raw value, or null when the key is missing.
        /// </summary>
        public string GetDefaultCrmOwnerId()
        {
            return ConfigurationManager.AppSettings["DefaultCrmOwnerId"];
        }

        public string GetAssignedConsultant()
        {
            return ConfigurationManager.AppSettings["AssignedConsultant"];
        }

        public string GetConsultantEmail()
        {
            return ConfigurationManager.AppSettings["ConsultantEmail"];
        }

        public List<string> GetConsultantEmailCCo()
        {
            return ConfigurationManager.AppSettings["ConsultantEmailCCo"].Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
