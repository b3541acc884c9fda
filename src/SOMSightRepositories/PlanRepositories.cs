/*
 * Reads and maintains a tenant's plans, the device-count ranges, the price of each plan per range
 * and payment cycle, the links between plans and offered modules, and the tenants themselves. A
 * price is found by plan, payment cycle and range id, and GetRangeIdByNumberOfDevicesAndTenantId
 * turns a device count into that range id. The paged list methods pair with count methods taking
 * the same filter, so a caller can show a page and the total. Most writes are only staged on the
 * shared context and need a commit, except plan insert and plan update, which save at once. The
 * second namespace reads local-storage folder settings from the application configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ISOMSightRepositories;
using ISOMSightRepositories.Utils;
using Microsoft.EntityFrameworkCore;
using SOMSightModels;
using SOMSightModels.Payment;
using SOMSightModels.Tenant;
using SOMSightRepositories.Common;
using SOMSightRepositories.Utils;

namespace SOMSightRepositories
{
    public class SOMSightPlanRepository : Repository<NS_TblSOMSightPlan>, ISOMSightPlanRepository
    {
        public SOMSightPlanRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<NS_TblSOMSightPlan> GetDefaultSOMSightPlanByTenantIdAsync(Guid pTenantId)
        {
            // Read-only; null when the tenant has no plan marked as default.
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.TenantId == pTenantId && x.IsDefault);
        }

        public NS_TblSOMSightPlan GetDefaultSOMSightPlanByTenantId(Guid pTenantId)
        {
            return Set.AsNoTracking().FirstOrDefault(x => x.TenantId == pTenantId && x.IsDefault);
        }

        public async Task<List<NS_TblSOMSightPlan>> GetAllSOMSightPlanByTenantIdAsync(Guid pTenantId)
        {
            return await Set.AsNoTracking().Where(x => x.TenantId == pTenantId).OrderBy(x => x.DisplayOrder).ToListAsync();
        }

        public async Task<IEnumerable<NS_TblSOMSightPlan>> GetAllSOMSightPlansAsync(Expression<Func<NS_TblSOMSightPlan, bool>> pFilter, int pPageNumber, int pPageSize)
        {
            // The filter is translated into the query; ties in DisplayOrder are broken by Id so
            // rows do not move between pages from one request to the next.
            return await Set.AsNoTracking().Where(pFilter).OrderBy(x => x.DisplayOrder).ThenBy(x => x.Id).Page(pPageNumber, pPageSize).ToListAsync();
        }

        /// <summary>Copies the given plans onto the stored ones of the tenant and saves.</summary>
        public async Task UpdateSOMSightPlanAsync(IEnumerable<NS_TblSOMSightPlan> pPlans, Guid pTenantId, string pSource)
        {
            // Plans of other tenants in the input are skipped; the matching ones go through the
            // base class's UpdateValues by their own Id, then everything pending is saved.
            foreach (var _plan in pPlans.Where(x => x.TenantId == pTenantId))
            {
                UpdateValues(_plan, _plan.Id);
            }

            await Context.SaveChangesAsync();
        }

        public async Task<int> InsertSOMSightPlanAsync(NS_TblSOMSightPlan pPlan)
        {
            Set.Add(pPlan);
            // The save fills in the stored key, which is then returned.
            await Context.SaveChangesAsync();
            return pPlan.Id;
        }

        public async Task<NS_TblSOMSightPlan> GetSOMSightPlanById(int pId)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.Id == pId);
        }

        public async Task<int> GetTotalPlansByTenantAsync(Expression<Func<NS_TblSOMSightPlan, bool>> pFilter)
        {
            // Counts with the same filter as GetAllSOMSightPlansAsync, giving the total behind its
            // pages.
            return await Set.CountAsync(pFilter);
        }

        public async Task<NS_TblSOMSightPlan> GetHighestPlanByTenant(Guid pTenantId)
        {
            // Null when the tenant has no plan flagged as highest.
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.TenantId == pTenantId && x.IsHighestPlan);
        }
    }

    public class RangePriceByPlanRepository : Repository<NS_TblRangePriceByPlan>, IRangePriceByPlanRepository
    {
        public RangePriceByPlanRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public string GetPriceByPlanAndRangeAndPaymentTimeCycle(int pSOMSightPlanId, PaymentTimeCycle pPaymentTimeCycle, int pPlanRange)
        {
            // Only the Value column is read; null when no price row matches the plan, cycle and
            // range.
            return Set.AsNoTracking().Where(x => x.SOMSightPlanId == pSOMSightPlanId && x.PaymentTimeCycle == pPaymentTimeCycle && x.RangeId == pPlanRange).Select(x => x.Value).FirstOrDefault();
        }

        /// <summary>The stored (tracked) price record, so that a caller's change is saved on commit.</summary>
        public async Task<NS_TblRangePriceByPlan> GetRangePricePlanAsync(int pSOMSightPlanId, PaymentTimeCycle pPaymentTimeCycle, int pPlanRange)
        {
            return await Set.FirstOrDefaultAsync(x => x.SOMSightPlanId == pSOMSightPlanId && x.PaymentTimeCycle == pPaymentTimeCycle && x.RangeId == pPlanRange);
        }

        public IEnumerable<NS_TblRangePriceByPlan> GetRangePricePlansAsync(PaymentTimeCycle pPaymentTimeCycle, int pPlanRange)
        {
            // All plans' prices for one cycle and range, read without tracking.
            return Set.AsNoTracking().Where(x => x.PaymentTimeCycle == pPaymentTimeCycle && x.RangeId == pPlanRange).ToList();
        }

        public async Task InsertRangePriceByPlan(NS_TblRangePriceByPlan pPrice)
        {
            // Only staged; written on the next commit.
            await Set.AddAsync(pPrice);
        }
    }

    public class DevicesByRangeRepository : Repository<NS_TblDevicesByRange>, IDevicesByRangeRepository
    {
        public DevicesByRangeRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public IEnumerable<NS_TblDevicesByRange> GetAllDevicesByRangeByTenantId(Guid pTenantId)
        {
            // Ordered by MinDevices, so ranges come from the smallest device count upward.
            return Set.AsNoTracking().Where(x => x.TenantId == pTenantId).OrderBy(x => x.MinDevices).ToList();
        }

        public async Task<IEnumerable<NS_TblDevicesByRange>> GetAllDevicesByRangeByTenantIdAsync(Guid pTenantId)
        {
            return await Set.AsNoTracking().Where(x => x.TenantId == pTenantId).OrderBy(x => x.MinDevices).ToListAsync();
        }

        public async Task<IEnumerable<NS_TblDevicesByRange>> GetAllDevicesByRangeByTenantIdAsync(Expression<Func<NS_TblDevicesByRange, bool>> pFilter, int pPageNumber, int pPageSize)
        {
            // Ties in MinDevices are broken by Id so paging stays stable.
            return await Set.AsNoTracking().Where(pFilter).OrderBy(x => x.MinDevices).ThenBy(x => x.Id).Page(pPageNumber, pPageSize).ToListAsync();
        }

        public async Task<int> GetTotalDevicesByRangeByTenantAsync(Expression<Func<NS_TblDevicesByRange, bool>> pFilter)
        {
            return await Set.CountAsync(pFilter);
        }

        public async Task InsertDevicesByRangeAsync(NS_TblDevicesByRange pRange)
        {
            await Set.AddAsync(pRange);
        }

        public async Task<NS_TblDevicesByRange> GetDevicesByRangeById(int pId)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.Id == pId);
        }

        /// <summary>The tenant's range holding that number of devices; 0 when none does.</summary>
        public int GetRangeIdByNumberOfDevicesAndTenantId(int pNumberOfDevices, Guid pTenantId)
        {
            // Both bounds are inclusive: with ranges 1–10 and 11–50, 10 devices gives the first
            // range's Id and 11 the second's.
            return Set.Where(x => x.TenantId == pTenantId && x.MinDevices <= pNumberOfDevices && x.MaxDevices >= pNumberOfDevices).Select(x => x.Id).FirstOrDefault();
        }

        public Task UpdateDevicesByRangeAsync(NS_TblDevicesByRange pRange)
        {
            // Changes are only staged through UpdateValues, so there is nothing to await and a
            // finished task is returned.
            UpdateValues(pRange, pRange.Id);
            return Task.CompletedTask;
        }
    }

    public class SOMSightPlanModularityRepository : Repository<NS_TblSOMSightPlanModularity>, ISOMSightPlanModularityRepository
    {
        public SOMSightPlanModularityRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        /// <summary>
        /// Shared base query that loads each link's plan and offered module in the same read,
        /// untracked and limited to one tenant.
        /// </summary>
        private IQueryable<NS_TblSOMSightPlanModularity> WithPlanAndModule(Guid pTenantId)
        {
            return Set.AsNoTracking().Include(x => x.SOMSightPlan).Include(x => x.SOMSightOferedModule).Where(x => x.TenantId == pTenantId);
        }

        public async Task<IEnumerable<NS_TblSOMSightPlanModularity>> GetSOMSightPlanModularityConstraintsByTenantIdAndSOMSightPlanIdAsync(Guid pTenantId, int pSOMSightPlanId)
        {
            // Plain rows for one plan, without the related plan and module loaded.
            return await Set.AsNoTracking().Where(x => x.TenantId == pTenantId && x.SOMSightPlanId == pSOMSightPlanId).OrderBy(x => x.Id).ToListAsync();
        }

        public async Task<IEnumerable<NS_TblSOMSightPlanModularity>> GetSOMSightPlanModularitiesByTenantIdAsync(Guid pTenantId)
        {
            return await Set.AsNoTracking().Where(x => x.TenantId == pTenantId).OrderBy(x => x.Id).ToListAsync();
        }

        public IEnumerable<NS_TblSOMSightPlanModularity> GetSOMSightPlanModularitiesByTenantId(Guid pTenantId)
        {
            // Synchronous read that includes the related plan and module.
            return WithPlanAndModule(pTenantId).OrderBy(x => x.Id).ToList();
        }

        public async Task<IEnumerable<NS_TblSOMSightPlanModularity>> GetSOMSightPlanModularitiesByTenantAndPlan(Guid pTenantId, int pPlanId)
        {
            return await WithPlanAndModule(pTenantId).Where(x => x.SOMSightPlanId == pPlanId).OrderBy(x => x.Id).ToListAsync();
        }

        public async Task InsertSOMSightPlanModularityAsync(IEnumerable<NS_TblSOMSightPlanModularity> pItems)
        {
            await Set.AddRangeAsync(pItems);
        }

        public async Task DeleteSOMSightPlanModulariByTenantIdyAsync(Guid pTenantId)
        {
            // Removes every link of the tenant; staged until a commit.
            Set.RemoveRange(await Set.Where(x => x.TenantId == pTenantId).ToListAsync());
        }

        public async Task DeleteSOMSightPlanModulariByTenantIdyAndOferedModuleIdAsync(Guid pTenantId, int pOferedModuleId)
        {
            // Removes only the tenant's links to one offered module; staged until a commit.
            Set.RemoveRange(await Set.Where(x => x.TenantId == pTenantId && x.SOMSightOferedModuleId == pOferedModuleId).ToListAsync());
        }
    }

    public class TenantRepository : Repository<NS_TblTenant>, ITenantRepository
    {
        public TenantRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task CreateAsync(NS_TblTenant pTenant)
        {
            await Set.AddAsync(pTenant);
        }

        public async Task<IEnumerable<NS_TblTenant>> GetAllAsync()
        {
            // All tenants, ordered by name.
            return await Set.AsNoTracking().OrderBy(x => x.Name).ToListAsync();
        }

        public async Task<IEnumerable<NS_TblTenant>> GetAllAsync(Expression<Func<NS_TblTenant, bool>> pFilter, int pPageNumber, int pPageSize)
        {
            // Ties in Name are broken by Id so paging stays stable.
            return await Set.AsNoTracking().Where(pFilter).OrderBy(x => x.Name).ThenBy(x => x.Id).Page(pPageNumber, pPageSize).ToListAsync();
        }

        public async Task<int> GetAllNumberOfItemsAsync(Expression<Func<NS_TblTenant, bool>> pFilter)
        {
            return await Set.CountAsync(pFilter);
        }

        /// <summary>A tenant's TenantSubdomain may list several subdomains separated by '|'.</summary>
        private IQueryable<NS_TblTenant> BySubdomain(string pSubdomain)
        {
            // Both sides are wrapped in '|' so only whole entries match: "a|b" becomes "|a|b|",
            // which contains "|b|" but not "|ab|", so "b" finds the tenant and "ab" does not.
            return Set.AsNoTracking().Where(x => ("|" + x.TenantSubdomain + "|").Contains("|" + pSubdomain + "|"));
        }

        public async Task<NS_TblTenant> GetTenantBySubdomainAsync(string pSubdomain)
        {
            return await BySubdomain(pSubdomain).FirstOrDefaultAsync();
        }

        public NS_TblTenant GetTenantBySubdomain(string pSubdomain)
        {
            return BySubdomain(pSubdomain).FirstOrDefault();
        }

        public async Task<NS_TblTenant> GetTenantByIdAsync(Guid pTenantId)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.Id == pTenantId);
        }

        public NS_TblTenant GetTenantById(Guid pTenantId)
        {
            return Set.AsNoTracking().FirstOrDefault(x => x.Id == pTenantId);
        }

        public async Task UpdateTenantAsync(TenantDTO pModel, Guid pUpdatedById)
        {
            // Tracked lookup, so the values set below are written on the next commit.
            var _tenant = await Set.FindAsync(pModel.Id);
            // SetValues copies the DTO's properties onto the entity's properties of the same name.
            Context.Entry(_tenant).CurrentValues.SetValues(pModel);
            // Set after the copy so the audit fields always take these values, whatever the DTO
            // held.
            _tenant.UpdatedById = pUpdatedById;
            _tenant.UpdatedDate = DateTime.UtcNow;
        }
    }
}

namespace SOMSightRepositories.Utils
{
    /// <summary>The local-storage folders (relative to the server path and to the site's base URL), from the settings LocalStorage{name}Folder.</summary>
    public class SAM360Provider : ISAM360Provider
    {
        public string GetLocalStorageLogosFolder()
        {
            // "Logos" reads the setting LocalStorageLogosFolder.
            return GetLocalStorageLogosFolder("Logos");
        }

        public string GetLocalStorageLogosFolder(string pFolder)
        {
            // The AppSettings indexer returns null when the key is missing.
            return System.Configuration.ConfigurationManager.AppSettings["LocalStorage" + pFolder + "Folder"];
        }
    }
}
