/*
 * Defines how modules and submodules are allowed or refused by zone. ModuleZoneEnum numbers the
 * zones Plan, Country, Campaign and User from 1. A constraint row holds the module (and, for
 * submodules, the submodule), the zone id as an int, the id within that zone as a string Value, an
 * IsAllowed flag and the tenant. The edit DTOs carry one module's changes for a tenant. The module
 * form splits rows into allowed and non-allowed lists for each zone. The submodule form groups
 * rows by submodule for each zone and names a default submodule.
 */
using System;
using System.Collections.Generic;

namespace SOMSightModels.Shared
{
    public enum ModuleZoneEnum
    {
        /// <summary>
        /// Starts at 1, so a ModuleZoneId of 0 matches no zone member.
        /// </summary>
        Plan = 1,
        Country = 2,
        Campaign = 3,
        User = 4
    }

    public enum ModularityConstraintTypes
    {
        /// <summary>
        /// NotAllowed is 0, which also makes it the default value of ModularityConstraintTypes.
        /// </summary>
        NotAllowed = 0,
        Allowed = 1,
        Available = 2
    }
}

namespace SOMSightModels
{
    /// <summary>Allows or refuses a module to one plan, country, campaign or user (Value holds its id) of a tenant.</summary>
    public class NS_tblModuleConstraint
    {
        public int Id { get; set; }
        public int ModuleId { get; set; }
        public int ModuleZoneId { get; set; }
        /// <summary>
        /// A string whatever the zone, so ids of different kinds fit one column and must be
        /// converted when compared with typed ids.
        /// </summary>
        public string Value { get; set; }
        public bool IsAllowed { get; set; }
        public Guid TenantId { get; set; }
    }

    public class ModuleConstraintDTO
    {
        public int ModuleId { get; set; }
        public int ModuleZoneId { get; set; }
        public string Value { get; set; }
        public bool IsAllowed { get; set; }
        public Guid TenantId { get; set; }
    }

    public class NS_tblSubmoduleConstraint
    {
        public int Id { get; set; }
        public int ModuleId { get; set; }
        public int SubModuleId { get; set; }
        public int ModuleZoneId { get; set; }
        public string Value { get; set; }
        public bool IsAllowed { get; set; }
        public Guid TenantId { get; set; }
    }

    public class SubModuleConstraintDTO
    {
        public int Id { get; set; }
        public int ModuleId { get; set; }
        public int SubModuleId { get; set; }
        public int ModuleZoneId { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Text exists only on this DTO; NS_tblSubmoduleConstraint has no such field.
        /// </summary>
        public string Text { get; set; }
        public bool IsAllowed { get; set; }
        public Guid TenantId { get; set; }
    }

    public class PlanDTO
    {
        public int Id { get; set; }
        public string Descripcion { get; set; }
    }

    public class EditModularitySubmitDTO
    {
        public int ModuleID { get; set; }
        public Guid TenantId { get; set; }
        /// <summary>
        /// Each zone has its own pair of lists, allowed and non-allowed, all carrying
        /// ModuleConstraintDTO rows for ModuleID.
        /// </summary>
        public List<ModuleConstraintDTO> NonAllowedPlanData { get; set; }
        public List<ModuleConstraintDTO> AllowedPlanData { get; set; }
        public List<ModuleConstraintDTO> NonAllowedCountryData { get; set; }
        public List<ModuleConstraintDTO> AllowedCountryData { get; set; }
        public List<ModuleConstraintDTO> NonAllowedCampaignData { get; set; }
        public List<ModuleConstraintDTO> AllowedCampaignData { get; set; }
        public List<ModuleConstraintDTO> NonAllowedUserData { get; set; }
        public List<ModuleConstraintDTO> AllowedUserData { get; set; }
    }

    public class SubModuleItemDTO
    {
        public int SubModuleID { get; set; }
        public List<SubModuleConstraintDTO> SubModuleConstraint { get; set; }
    }

    public class EditSubModularitySubmitDTO
    {
        public int ModuleID { get; set; }
        /// <summary>
        /// The module's default submodule, sent with the per-zone submodule lists in the same
        /// request.
        /// </summary>
        public int DefaultSubModuleId { get; set; }
        public Guid TenantId { get; set; }
        public List<SubModuleItemDTO> SubModulePlanData { get; set; }
        public List<SubModuleItemDTO> SubModuleCountryData { get; set; }
        public List<SubModuleItemDTO> SubModuleCampaignData { get; set; }
        public List<SubModuleItemDTO> SubModuleUserData { get; set; }
    }
}
