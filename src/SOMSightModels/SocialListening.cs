/*
 * Describes a tenant's script as an entity and as a DTO; the DTO keeps the field, web service and
 * script settings but drops Id and TenantId, so on its own it can't say which tenant a script
 * belongs to.
 */
using System;

namespace SOMSightModels
{
    /// <summary>A tenant's social-listening script: called for a new user whose property FieldName is filled.</summary>
    public class NS_TblScriptsSocialListening
    {
        public int Id { get; set; }
        public Guid TenantId { get; set; }
        public string FieldName { get; set; }
        public string HostWebService { get; set; }
        public string UrlWebService { get; set; }
        public string FolderScript { get; set; }
        public string ScriptName { get; set; }
    }

    public class ScriptsSocialListeningDTO
    {
        public string FieldName { get; set; }
        public string HostWebService { get; set; }
        public string UrlWebService { get; set; }
        public string FolderScript { get; set; }
        public string ScriptName { get; set; }
    }
}
