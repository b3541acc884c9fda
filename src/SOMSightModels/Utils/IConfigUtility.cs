/*
 * Declares configuration lookups: an image base path per subdomain, CRM owner and consultant
 * strings, and a string list.
 */
using System.Collections.Generic;

namespace SOMSightModels.Utils
{
    public interface IConfigUtility
    {
        string GetSiteBasePathImages(string pSubdomain);
        string GetDefaultCrmOwnerId();
        string GetAssignedConsultant();
        string GetConsultantEmail();
        List<string> GetConsultantEmailCCo();
    }
}
