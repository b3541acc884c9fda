/*
 * Declares the lookup contracts for module and submodule constraint rows. Both extend the generic
 * IRepository and add the same two tenant-scoped queries: one by module id, and one that also
 * narrows by zone id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOMSightModels;

namespace ISOMSightRepositories
{
    public interface IModuleConstraintRepository : IRepository<NS_tblModuleConstraint>
    {
        Task<List<NS_tblModuleConstraint>> GetByModuleIDAndTenantIdAsync(int pModuleID, Guid pTenantId);
        Task<IEnumerable<NS_tblModuleConstraint>> GetByModuleAndZoneIDAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId);
    }

    public interface ISubModuleConstraintRepository : IRepository<NS_tblSubmoduleConstraint>
    {
        Task<List<NS_tblSubmoduleConstraint>> GetByModuleIDAndTenantIdAsync(int pModuleID, Guid pTenantId);
        Task<IEnumerable<NS_tblSubmoduleConstraint>> GetByModuleAndZoneIDAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId);
    }
}
