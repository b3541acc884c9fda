/*
 * Defines plain data carriers for CRM records (leads, contacts, campaigns, states, countries and
 * tasks) and the option-value enums for a lead's status fields. The classes hold only
 * auto-properties with no logic and point at each other through Guid ids: a lead carries country,
 * state, contact, account, campaign, owner and consultant ids, often with a matching name string
 * beside the id.
 */
using System;

namespace SOMSightModels.CRM
{
    public class CRMLeadDTO
    {
        public Guid Id { get; set; }
        public string CompanyName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Subject { get; set; }
        public string JobTitle { get; set; }
        public string Telephone { get; set; }
        public string Email { get; set; }
        public string WebSiteUrl { get; set; }
        public string City { get; set; }
        public Guid CountryId { get; set; }
        public string CountryName { get; set; }
        public Guid StateId { get; set; }
        public string StateName { get; set; }
        public Guid ContactId { get; set; }
        public string ContactName { get; set; }
        public Guid AccountId { get; set; }
        public Guid CampaignId { get; set; }
        public string CampaignName { get; set; }
        /// <summary>
        /// Both counts are nullable, so an unknown count stays null rather than zero; code that
        /// sums or compares them has to handle null.
        /// </summary>
        public int? NumberOfEmployees { get; set; }
        public int? NumberOfPCs { get; set; }
        public Guid Ownerid { get; set; }
        public Guid ConsultantId { get; set; }
        public string ConsultantName { get; set; }
        public string MicrosoftConsultantPhoneNumber { get; set; }
        public string MicrosoftConsultantEmail { get; set; }
        public string Tittle { get; set; }
        public string TenantName { get; set; }
        public string Linkedin { get; set; }
        public string Facebook { get; set; }
        public string Instagram { get; set; }
        public string Youtube { get; set; }
        public string Twitter { get; set; }
        public string Google { get; set; }
        public string PersonalMail1 { get; set; }
        public string PersonalMail2 { get; set; }
        public string PersonalMail3 { get; set; }
    }

    public class CRMContactDTO
    {
        public Guid Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string JobTitle { get; set; }
        public string EMailAddress1 { get; set; }
        public string Telephone1 { get; set; }
        public string MobilePhone { get; set; }
        public string Fax { get; set; }
        /// <summary>
        /// Non-nullable int, so an unset method code reads as 0 rather than null.
        /// </summary>
        public int PreferredContactMethodCode { get; set; }
        public string Address1_Country { get; set; }
        public string Address1_City { get; set; }
    }

    public class CRMCampaignDTO
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// All four dates are nullable, so a campaign can have any mix of actual and proposed start
        /// and end set.
        /// </summary>
        public DateTime? ActualStart { get; set; }
        public DateTime? ActualEnd { get; set; }
        public DateTime? ProposedStart { get; set; }
        public DateTime? ProposedEnd { get; set; }
        public int? ExpectedResponse { get; set; }
        public Guid Ownerid { get; set; }
    }

    public class CRMStateDTO
    {
        public Guid StateId { get; set; }
        public string Name { get; set; }
        public Guid CountryId { get; set; }
        public string CountryName { get; set; }
    }

    public class CRMCountryDTO
    {
        /// <summary>
        /// Despite its name CountryCode is a Guid, the same type as CountryId on CRMLeadDTO and
        /// CRMStateDTO.
        /// </summary>
        public Guid CountryCode { get; set; }
        public string CountryName { get; set; }
    }

    public class CRMTask
    {
        public string Subject { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A task points at its lead and owner by Guid only; no lead object is embedded.
        /// </summary>
        public Guid LeadId { get; set; }
        public Guid OwnerId { get; set; }
    }

    /// <summary>Option values of the lead's SOMSight status (SharedConst.CRM_SOMSIGHT_STATUS); a new lead gets Registrado.</summary>
    public enum CRMSOMSightStatusCode
    {
        /// <summary>
        /// The number 100000005 is also InventarioExpressRealizado in CRMAssessmentStatusCode, so a
        /// raw int does not say which enum it belongs to; keep the enum type with the value.
        /// </summary>
        Registrado = 100000005,
        Activo = 100000006
    }

    /// <summary>Option values of the lead's multi-select assessment status (SharedConst.CRM_ASSESSMENT_STATUS).</summary>
    public enum CRMAssessmentStatusCode
    {
        /// <summary>
        /// Explicit values run in steps of one from 100000000 to 100000006; casting any other int
        /// still compiles and gives an unnamed value, so Enum.IsDefined is the check when reading
        /// raw numbers.
        /// </summary>
        Descargado = 100000000,
        GITCompletaRealizado = 100000001,
        InventarioRealizado = 100000002,
        OptimizataionRealizado = 100000003,
        GITExpressRealizado = 100000004,
        InventarioExpressRealizado = 100000005,
        OptimizacionExpressRealizado = 100000006
    }
}
