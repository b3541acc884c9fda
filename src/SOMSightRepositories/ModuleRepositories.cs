/*
 * Stores modules, submodules and per-tenant module ordering and defaults, plus the offered
 * modules, their ordering and their per-plan links. All repositories share one SOMSightContext, so
 * saving inside any method also writes every other change pending in that context. Some methods
 * save at once (adding a module, the AddRange overrides, saving orders, setting a default
 * submodule, inserting an offered module), while the rest only stage changes for a later commit.
 * Inserting an offered module needs its order maximum from GetOrderMaxAsync and the plan ids to
 * link, and the module is saved before its dependent rows are added.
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
    public class ModuleRepository : Repository<NS_tblModule>, IModuleRepository
    {
        public ModuleRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public NS_tblModule AddReturnEntity(NS_tblModule pModule)
        {
            // Saving here also writes any other change already pending in the shared context.
            Set.Add(pModule);
            Context.SaveChanges();
            return pModule;
        }
    }

    public class SubModuleRepository : Repository<NS_tblSubModule>, ISubModuleRepository
    {
        public SubModuleRepository(SOMSightContext pContext) : base(pContext)
        {
        }
    }

    public class ModuleOrderRepository : Repository<NS_tblModuleOrder>, IModuleOrderRepository
    {
        public ModuleOrderRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<IEnumerable<NS_tblModuleOrder>> GetAllByTenantIdAsync(Guid pTenantId)
        {
            return await Set.AsNoTracking().Where(x => x.TenantId == pTenantId).OrderBy(x => x.Order).ToListAsync();
        }

        public async Task SaveModuleOrderByTenantIdAsync(Guid pTenantId, IEnumerable<NS_tblModuleOrder> pModuleOrder)
        {
            // Loads the tenant's stored rows tracked and copies the order given for the same
            // ModuleId. Stored rows absent from the input keep their order, and input entries with
            // no stored row are ignored, not inserted. Example: stored A=1, B=2, input B=1 gives
            // A=1, B=1. With duplicate ModuleIds in the input the first one wins.
            foreach (var item in await Set.Where(x => x.TenantId == pTenantId).ToListAsync())
            {
                var _order = pModuleOrder.FirstOrDefault(x => x.ModuleId == item.ModuleId);
                if (_order != null)
                {
                    item.Order = _order.Order;
                }
            }

            await Context.SaveChangesAsync();
        }
    }

    public class ModuleDefaulSubModuleRepository : Repository<NS_tblModuleDefaultSubModule>, IModuleDefaulSubModuleRepository
    {
        public ModuleDefaulSubModuleRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        /// <summary>
        /// Unlike most adds here, these rows are saved immediately.
        /// </summary>
        public override void AddRange(IEnumerable<NS_tblModuleDefaultSubModule> entities)
        {
            base.AddRange(entities);
            Context.SaveChanges();
        }

        public async Task<IEnumerable<NS_tblModuleDefaultSubModule>> GetAllByTenantIdAsync(Guid pTenantId)
        {
            return await Set.AsNoTracking().Where(x => x.TenantId == pTenantId).ToListAsync();
        }

        public async Task<NS_tblModuleDefaultSubModule> GetByModuleIdAndTenantIdAsync(int pModuleId, Guid pTenantId)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.ModuleId == pModuleId && x.TenantId == pTenantId);
        }

        public async Task UpdateDefaultSubModuleIdAsync(int pModuleId, int pDefaultSubModuleId, Guid pTenantId)
        {
            // Tracked lookup, so the assignment below is saved; a missing row is created, which
            // makes this an insert-or-update per module and tenant.
            var _item = await Set.FirstOrDefaultAsync(x => x.ModuleId == pModuleId && x.TenantId == pTenantId);
            if (_item == null)
            {
                _item = new NS_tblModuleDefaultSubModule { ModuleId = pModuleId, TenantId = pTenantId };
                Set.Add(_item);
            }

            _item.DefaultSubModuleId = pDefaultSubModuleId;
            await Context.SaveChangesAsync();
        }
    }

    public class SOMSightOfferedModuleRepository : Repository<NS_TblSOMSightOfferedModule>, ISOMSightOfferedModuleRepository
    {
        public SOMSightOfferedModuleRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<List<NS_TblSOMSightOfferedModule>> GetAllSOMSightOfferedModuleByTenantIdAsync(Guid pTenantId)
        {
            // Rows with no tenant are shared by every tenant and are returned together with the
            // tenant's own ones.
            return await Set.AsNoTracking().Where(x => x.TenantId == null || x.TenantId == pTenantId).OrderBy(x => x.Id).ToListAsync();
        }

        public async Task InsertSOMSightOfferedModuleAsync(NS_TblSOMSightOfferedModule pModule, int pSOMSightOfferedModuleOrderMax, List<int> pSOMSightPlanId)
        {
            // Saved first so pModule.Id holds its stored key before it is used as the foreign key
            // of the order and plan rows below; those rows are only staged and need a later
            // commit.
            Set.Add(pModule);
            await Context.SaveChangesAsync();
            // A shared module (null tenant) gets its order row under Guid.Empty; the new module is
            // placed after the current maximum, e.g. maximum 7 gives order 8.
            Context.Set<NS_TblSOMSightOfferedModuleOrder>().Add(new NS_TblSOMSightOfferedModuleOrder
            {
                TenantId = pModule.TenantId ?? Guid.Empty,
                OfferedModuleId = pModule.Id,
                Order = pSOMSightOfferedModuleOrderMax + 1
            });
            // One plan link per given plan id, each starting with Value "0"; an empty list adds no
            // links.
            foreach (var _planId in pSOMSightPlanId)
            {
                Context.Set<NS_TblSOMSightPlanModularity>().Add(new NS_TblSOMSightPlanModularity
                {
                    TenantId = pModule.TenantId ?? Guid.Empty,
                    SOMSightPlanId = _planId,
                    SOMSightOferedModuleId = pModule.Id,
                    Value = "0"
                });
            }
        }

        public async Task UpdateSOMSightOfferedModuleNameTextIdentAsync(IEnumerable<NS_TblSOMSightOfferedModule> plModules, Guid pTenantId)
        {
            foreach (var _module in plModules)
            {
                // Only a module stored under this tenant is changed; shared modules and unknown
                // ids are skipped. Nothing is saved here.
                var _item = await Set.FirstOrDefaultAsync(x => x.Id == _module.Id && x.TenantId == pTenantId);
                if (_item != null)
                {
                    _item.TraslatorAdministrator_NameTextIdent = _module.TraslatorAdministrator_NameTextIdent;
                }
            }
        }

        public async Task DeleteSOMSightOfferedModuleByIdAsync(int pIdSOMSightOfferedModule)
        {
            // Dependent plan links and order rows are removed before the module itself, for every
            // tenant, not just one; all removals stay staged until a commit.
            Context.Set<NS_TblSOMSightPlanModularity>().RemoveRange(await Context.Set<NS_TblSOMSightPlanModularity>().Where(x => x.SOMSightOferedModuleId == pIdSOMSightOfferedModule).ToListAsync());
            Context.Set<NS_TblSOMSightOfferedModuleOrder>().RemoveRange(await Context.Set<NS_TblSOMSightOfferedModuleOrder>().Where(x => x.OfferedModuleId == pIdSOMSightOfferedModule).ToListAsync());
            // FindAsync looks in the tracked entities before querying; an unknown id removes only
            // the dependent rows.
            var _item = await Set.FindAsync(pIdSOMSightOfferedModule);
            if (_item != null)
            {
                Set.Remove(_item);
            }
        }

        public IEnumerable<NS_TblSOMSightOfferedModule> GetOfferedModulesByModule(int pModuleId)
        {
            return Set.AsNoTracking().Where(x => x.ReferedModuleId == pModuleId).ToList();
        }

        public void EditOfferedModule(IEnumerable<NS_TblSOMSightOfferedModule> pModules)
        {
            foreach (var _module in pModules)
            {
                // Each module is applied by its own Id through the base class's UpdateValues;
                // nothing is saved here.
                UpdateValues(_module, _module.Id);
            }
        }
    }

    public class SOMSightOfferedModuleOrderRepository : Repository<NS_TblSOMSightOfferedModuleOrder>, ISOMSightOfferedModuleOrderRepository
    {
        public SOMSightOfferedModuleOrderRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        /// <summary>
        /// Saved at once, like the default-submodule AddRange override.
        /// </summary>
        public override void AddRange(IEnumerable<NS_TblSOMSightOfferedModuleOrder> entities)
        {
            base.AddRange(entities);
            Context.SaveChanges();
        }

        public async Task<IEnumerable<NS_TblSOMSightOfferedModuleOrder>> GetAllByTenantIdAsync(Guid pTenantId)
        {
            return await Set.AsNoTracking().Where(x => x.TenantId == pTenantId).OrderBy(x => x.Order).ToListAsync();
        }

        public async Task SaveSOMSightOfferedModuleOrderByTenantIdAsync(Guid pTenantId, IEnumerable<NS_TblSOMSightOfferedModuleOrder> pModuleOrder)
        {
            // Same matching as the module order, keyed by OfferedModuleId: stored rows missing
            // from the input keep their order and unmatched input entries are not inserted.
            foreach (var item in await Set.Where(x => x.TenantId == pTenantId).ToListAsync())
            {
                var _order = pModuleOrder.FirstOrDefault(x => x.OfferedModuleId == item.OfferedModuleId);
                if (_order != null)
                {
                    item.Order = _order.Order;
                }
            }

            await Context.SaveChangesAsync();
        }

        public async Task InsertSOMSightOfferedModuleOrderAsync(IEnumerable<NS_TblSOMSightOfferedModuleOrder> pModuleOrder)
        {
            // Only staged; written on the next commit.
            await Set.AddRangeAsync(pModuleOrder);
        }

        public async Task<int> GetOrderMaxAsync(Guid pTenantId)
        {
            // The cast to a nullable int lets Max return null for a tenant with no rows, giving 0;
            // orders 3 and 7 give 7.
            return await Set.Where(x => x.TenantId == pTenantId).Select(x => (int?)x.Order).MaxAsync() ?? 0;
        }

        public async Task DeleteSOMSightOfferedModuleOrderAsync(Guid pTenantId, int pOfferedModuleId)
        {
            // Staged removal of every matching row; none matching removes nothing.
            Set.RemoveRange(await Set.Where(x => x.TenantId == pTenantId && x.OfferedModuleId == pOfferedModuleId).ToListAsync());
        }
    }
}
