/*
 * Defines the services for module and submodule constraints. Most queries and removals are scoped
 * to a module ID and a tenant, and some also to a zone ID. Both services inherit the basic add,
 * find and remove operations of IBaseService for their constraint DTO.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOMSightModels;
using SOMSightModels.Shared;
using SOMSightModels.Users;

namespace IBelleTix
{
    /// <summary>
    /// Lists of plans, countries, campaigns and users for a module come back through a
    /// ModularityConstraintTypes selector.
    /// </summary>
    public interface IModuleConstraintService : IBaseService<ModuleConstraintDTO>
    {
        /// <summary>
        /// Removes by module, zone and tenant; the next method removes by module and tenant only.
        /// </summary>
        Task RemoveByModuleAndZoneIDAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId);
        Task RemoveByModuleIDAndTenantIdAsync(int pModuleID, Guid pTenantId);
        Task<List<ModuleConstraintDTO>> GetByModuleIDAndTenantIdAsync(int pModuleID, Guid pTenantId);
        Task<IEnumerable<ModuleConstraintDTO>> GetByModuleIdAndZoneIdAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId);
        /// <summary>
        /// These four share one signature and differ only in the kind of item returned: plans,
        /// countries, campaigns or users.
        /// </summary>
        Task<List<PlanDTO>> GetPlanModularityAsync(ModularityConstraintTypes pType, int pModuleID, Guid pTenantId);
        Task<List<CountryDTO>> GetCountryModularityAsync(ModularityConstraintTypes pType, int pModuleID, Guid pTenantId);
        Task<List<CampaignDTO>> GetCampaignModularityAsync(ModularityConstraintTypes pType, int pModuleID, Guid pTenantId);
        Task<List<User>> GetUserModularityAsync(ModularityConstraintTypes pType, int pModuleID, Guid pTenantId);
        /// <summary>
        /// Takes a whole EditModularitySubmitDTO as its only argument instead of separate IDs.
        /// </summary>
        Task SaveModuleConstrainsAsync(EditModularitySubmitDTO data);
        /// <summary>
        /// Takes a source module and a target module in one tenant, and yields a string.
        /// </summary>
        Task<string> UseModuleAsTemplateAsync(int pSourceModuleId, int pTargetModuleId, Guid pTenantId);
    }

    /// <summary>
    /// Mirrors the module service for submodules; its "Available" queries take no constraint type
    /// selector.
    /// </summary>
    public interface ISubModuleConstraintService : IBaseService<SubModuleConstraintDTO>
    {
        Task RemoveByModuleIDAndTenantIdAsync(int pModuleID, Guid pTenantId);
        Task<List<SubModuleConstraintDTO>> GetByModuleIDAndTenantIdAsync(int pModuleID, Guid pTenantId);
        Task<List<PlanDTO>> GetAvailablePlanSubModularityByModuleIdAndTenantIdAsync(int pModuleID, Guid pTenantId);
        Task<List<CountryDTO>> GetAvailableCountrySubModularityByModuleIdAndTenantIdAsync(int pModuleID, Guid pTenantId);
        Task<List<CampaignDTO>> GetAvailableCampaignSubModularityByModuleIdAndTenantIdAsync(int pModuleID, Guid pTenantId);
        Task<List<User>> GetAvailableUserSubModularityByModuleIdAndTenantIdAsync(int pModuleID, Guid pTenantId);
        Task SaveSubModuleConstrainsAsync(EditSubModularitySubmitDTO data);
        Task RemoveByModuleIdAndZoneIDAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId);
        Task<IEnumerable<SubModuleConstraintDTO>> GetByModuleIdAndZoneIdAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId);
        /// <summary>
        /// Returns submodule items for a module, zone and tenant rather than constraint DTOs.
        /// </summary>
        Task<List<SubModuleItemDTO>> GetSubModuleDataByModuleIdAndZoneIDAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId);
    }
}
