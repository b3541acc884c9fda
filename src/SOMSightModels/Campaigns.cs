/*
 * Defines the campaign entity, its DTO and its grid filter. A campaign belongs to a tenant and can
 * be flagged as the tenant's default. It can name a default plan through a nullable foreign key,
 * and it has navigations to that plan and to the creating user. The DTO drops the creator
 * navigation and the update audit fields, and swaps the plan entity for SOMSightPlanDTO.
 */
using System;
using SOMSightModels.Users;

namespace SOMSightModels
{
    public class NS_TblCampaign
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Guid CampaingGuid { get; set; }
        public Guid? CRMCampaignId { get; set; }
        public Guid TenantId { get; set; }
        public bool IsDefaultCampaign { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// Nullable, so a campaign need not have a default plan; DefaultPlanType is the navigation
        /// for this key.
        /// </summary>
        public int? DefaultPlanTypeId { get; set; }
        public NS_TblSOMSightPlan DefaultPlanType { get; set; }
        public Guid CreatedById { get; set; }
        public User CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid? UpdatedById { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    public class CampaignDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Guid CampaingGuid { get; set; }
        public Guid? CRMCampaignId { get; set; }
        public Guid TenantId { get; set; }
        public bool IsDefaultCampaign { get; set; }
        public bool Status { get; set; }
        public int? DefaultPlanTypeId { get; set; }
        public SOMSightPlanDTO DefaultPlanType { get; set; }
        public Guid CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class FilterCampaignDTO
    {
        public string Name { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDateInit { get; set; }
        public DateTime? CreatedDateEnd { get; set; }
        /// <summary>
        /// AllTenant widens the filter across tenants, while SelectedTenantId picks one.
        /// SelectedTenantId is a non-nullable Guid, so its unset value is Guid.Empty.
        /// </summary>
        public bool AllTenant { get; set; }
        public Guid SelectedTenantId { get; set; }
    }
}
