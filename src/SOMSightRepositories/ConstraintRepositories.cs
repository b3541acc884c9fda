/*
 * Reads module and submodule constraints for one tenant. Both repositories filter by module (and
 * optionally zone) and tenant, and order by Id so callers always get the same sequence. The
 * queries are tracked, so a caller's changes to the returned rows are written on the next commit
 * of the shared context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ISOMSightRepositories;
using Microsoft.EntityFrameworkCore;
using SOMSightModels;
using SOMSightRepositories.Common;

namespace SOMSightRepositories
{
    public class ModuleConstraintRepository : Repository<NS_tblModuleConstraint>, IModuleConstraintRepository
    {
        public ModuleConstraintRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<List<NS_tblModuleConstraint>> GetByModuleIDAndTenantIdAsync(int pModuleID, Guid pTenantId)
        {
            // Tracked query: edits to the returned rows are saved by a later commit.
            return await Set.Where(x => x.ModuleId == pModuleID && x.TenantId == pTenantId).OrderBy(x => x.Id).ToListAsync();
        }

        public async Task<IEnumerable<NS_tblModuleConstraint>> GetByModuleAndZoneIDAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId)
        {
            return await Set.Where(x => x.ModuleId == pModuleID && x.ModuleZoneId == pZoneID && x.TenantId == pTenantId).OrderBy(x => x.Id).ToListAsync();
        }
    }

    public class SubModuleConstraintRepository : Repository<NS_tblSubmoduleConstraint>, ISubModuleConstraintRepository
    {
        public SubModuleConstraintRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<List<NS_tblSubmoduleConstraint>> GetByModuleIDAndTenantIdAsync(int pModuleID, Guid pTenantId)
        {
            return await Set.Where(x => x.ModuleId == pModuleID && x.TenantId == pTenantId).OrderBy(x => x.Id).ToListAsync();
        }

        public async Task<IEnumerable<NS_tblSubmoduleConstraint>> GetByModuleAndZoneIDAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId)
        {
            // Narrows the module filter to one zone; an empty list when nothing matches.
            return await Set.Where(x => x.ModuleId == pModuleID && x.ModuleZoneId == pZoneID && x.TenantId == pTenantId).OrderBy(x => x.Id).ToListAsync();
        }
    }
}
