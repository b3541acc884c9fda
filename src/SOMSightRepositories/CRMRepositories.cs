/*
 * Provides Entity Framework Core data access for countries, states and campaigns on top of the
 * generic Repository, which supplies the shared context through Set. Most reads use AsNoTracking,
 * so changes to the returned entities are not detected; GetCampaignByIdAsync instead returns a
 * tracked campaign with its DefaultPlanType. Writes only stage changes, because no method here
 * calls SaveChanges, so inserts, updates and deletes persist only once the shared context is
 * saved. CRM-id lookups fall back to Guid.Empty when the row or its id is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ISOMSightRepositories;
using Microsoft.EntityFrameworkCore;
using SOMSightModels;
using SOMSightRepositories.Common;
using SOMSightRepositories.Utils;

namespace SOMSightRepositories
{
    public class CountryRepository : Repository<NS_TblCountry>, ICountryRepository
    {
        public CountryRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public IEnumerable<NS_TblCountry> GetAllCountries()
        {
            return Set.AsNoTracking().OrderBy(x => x.CountryName).ToList();
        }

        /// <summary>
        /// Same lookup as the synchronous GetCountryByID below; the two names differ only in the
        /// case of Id.
        /// </summary>
        public async Task<NS_TblCountry> GetCountryById(int pIdCountry)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.Id == pIdCountry);
        }

        public NS_TblCountry GetCountryByID(int pIdCountry)
        {
            return Set.AsNoTracking().FirstOrDefault(x => x.Id == pIdCountry);
        }

        public async Task<NS_TblCountry> GetCountryByNameAsync(string pName)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.CountryName == pName);
        }

        public async Task<IEnumerable<NS_TblCountry>> GetAllCountriesAsync(Expression<Func<NS_TblCountry, bool>> pFilter, int pPageNumber, int pPageSize)
        {
            // Ordering comes before Page, so every page is cut from the same name order; the
            // filter is an expression tree, so it runs in the database.
            return await Set.AsNoTracking().Where(pFilter).OrderBy(x => x.CountryName).Page(pPageNumber, pPageSize).ToListAsync();
        }

        /// <summary>
        /// Pass the same filter as GetAllCountriesAsync so the total matches the pages it returns.
        /// </summary>
        public async Task<int> GetAllNumberOfItemsAsync(Expression<Func<NS_TblCountry, bool>> pFilter)
        {
            return await Set.CountAsync(pFilter);
        }

        /// <summary>
        /// CountryCode is the column treated as the CRM id here and in the two lookups below.
        /// </summary>
        public NS_TblCountry GetCountryByCRMId(Guid pCRMId)
        {
            return Set.AsNoTracking().FirstOrDefault(x => x.CountryCode == pCRMId);
        }

        public async Task<Guid> GetCRMIdByCountryIdAsync(int pCountryId)
        {
            // CountryCode is nullable, so an unknown id and a country with no CRM id both give
            // Guid.Empty; for example, id 999 with no row returns Guid.Empty. The await binds
            // before the ??, so the fallback applies to the awaited value.
            return await Set.Where(x => x.Id == pCountryId).Select(x => x.CountryCode).FirstOrDefaultAsync() ?? Guid.Empty;
        }

        public Guid GetCRMIdByCountryId(int pCountryId)
        {
            return Set.Where(x => x.Id == pCountryId).Select(x => x.CountryCode).FirstOrDefault() ?? Guid.Empty;
        }

        /// <summary>
        /// Loads the tracked row and changes only its Region, ignoring every other field of
        /// pCountry; if no row has that Id, FindAsync gives null and the assignment throws
        /// NullReferenceException.
        /// </summary>
        public async Task UpdateCountryRegion(NS_TblCountry pCountry)
        {
            (await Set.FindAsync(pCountry.Id)).Region = pCountry.Region;
        }

        public async Task InsertCountry(NS_TblCountry pCountry)
        {
            // AddAsync only marks the entity as Added; nothing is written until the context saves.
            await Set.AddAsync(pCountry);
        }

        public Task UpdateCountry(NS_TblCountry pCountry)
        {
            // UpdateValues copies every property value of pCountry onto the tracked row with the
            // same Id, so a field left null in pCountry overwrites the stored value too; the work
            // is synchronous, hence the completed task.
            UpdateValues(pCountry, pCountry.Id);
            return Task.CompletedTask;
        }

        public async Task DeleteCountry(NS_TblCountry pCountry)
        {
            // Only pCountry.Id is used: the row is reloaded by key and then marked Deleted.
            Set.Remove(await Set.FindAsync(pCountry.Id));
        }
    }

    public class StatesRepository : Repository<NS_TblStates>, IStatesRepository
    {
        public StatesRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<IEnumerable<NS_TblStates>> GetAllStatesAsync()
        {
            return await Set.AsNoTracking().OrderBy(x => x.Name).ToListAsync();
        }

        public async Task<IEnumerable<NS_TblStates>> GetStatesByCountryIdAsync(int pCountryId)
        {
            return await Set.AsNoTracking().Where(x => x.CountryId == pCountryId).OrderBy(x => x.Name).ToListAsync();
        }

        public async Task<Guid> GetCRMIdByStateIdAsync(int pStateId)
        {
            return await Set.Where(x => x.Id == pStateId).Select(x => x.CRMId).FirstOrDefaultAsync() ?? Guid.Empty;
        }

        public async Task InsertState(NS_TblStates pState)
        {
            await Set.AddAsync(pState);
        }

        public Task UpdateState(NS_TblStates pState)
        {
            UpdateValues(pState, pState.Id);
            return Task.CompletedTask;
        }

        public async Task DeleteState(int pStateId)
        {
            // Find returns null for an unknown id, and Remove then throws.
            Set.Remove(await Set.FindAsync(pStateId));
        }
    }

    public class CampaignRepository : Repository<NS_TblCampaign>, ICampaignRepository
    {
        public CampaignRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<IEnumerable<NS_TblCampaign>> GetAllCampaignsAsync()
        {
            return await Set.AsNoTracking().OrderBy(x => x.Name).ToListAsync();
        }

        public async Task<IEnumerable<NS_TblCampaign>> GetAllCampaignsAsync(Expression<Func<NS_TblCampaign, bool>> pFilter, int pPageNumber, int pPageSize)
        {
            // Newest campaigns come first because the order is by CreatedDate descending, applied
            // before paging.
            return await Set.AsNoTracking().Where(pFilter).OrderByDescending(x => x.CreatedDate).Page(pPageNumber, pPageSize).ToListAsync();
        }

        public async Task<int> GetAllNumberOfItemsAsync(Expression<Func<NS_TblCampaign, bool>> pFilter)
        {
            return await Set.CountAsync(pFilter);
        }

        public async Task<IEnumerable<NS_TblCampaign>> GetAllCampaignsByTenantIdAsync(Guid pTenantId)
        {
            return await Set.AsNoTracking().Where(x => x.TenantId == pTenantId).OrderBy(x => x.Name).ToListAsync();
        }

        /// <summary>Tracked: the caller changes it and saves.</summary>
        public async Task<NS_TblCampaign> GetCampaignByIdAsync(int pIdCampaign)
        {
            // Include loads DefaultPlanType in the same query, so it is already present on the
            // tracked campaign.
            return await Set.Include(x => x.DefaultPlanType).FirstOrDefaultAsync(x => x.Id == pIdCampaign);
        }

        public async Task<NS_TblCampaign> GetCampaignByGuidAsync(Guid pCampaingGuid, Guid pTenantId)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.CampaingGuid == pCampaingGuid && x.TenantId == pTenantId);
        }

        public async Task<NS_TblCampaign> GetDefaultCampaignByTenantAsync(Guid pTenantId)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.IsDefaultCampaign && x.TenantId == pTenantId);
        }

        public Guid GetCRMIdByCampaignId(int pIdCampaign)
        {
            return Set.Where(x => x.Id == pIdCampaign).Select(x => x.CRMCampaignId).FirstOrDefault() ?? Guid.Empty;
        }

        public async Task<NS_TblCampaign> GetCampaignByGuidCRMAsync(Guid pCRMCampaignId, Guid pTenantId)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.CRMCampaignId == pCRMCampaignId && x.TenantId == pTenantId);
        }

        /// <summary>
        /// Returns a count, not a bool; a value above one means the Guid repeats within the tenant.
        /// </summary>
        public async Task<int> ExistCampaignByGuid(Guid pCampaingGuid, Guid pTenantId)
        {
            return await Set.CountAsync(x => x.CampaingGuid == pCampaingGuid && x.TenantId == pTenantId);
        }

        public async Task<bool> ExistsDefaultCampaingByTenantIdAsync(Guid pTenantId)
        {
            return await Set.AnyAsync(x => x.IsDefaultCampaign && x.TenantId == pTenantId);
        }

        public void InsertCampaign(NS_TblCampaign pCampaign)
        {
            Set.Add(pCampaign);
        }

        public Task UpdateCampaignAsync(NS_TblCampaign pCampaign)
        {
            // Update marks the campaign and the entities reachable from it as Modified, so every
            // column is written on save. If another instance with the same Id is already tracked,
            // such as one from GetCampaignByIdAsync, EF Core throws when this attaches it.
            Set.Update(pCampaign);
            return Task.CompletedTask;
        }

        public void DeleteCampaign(int pIdCampaign)
        {
            // Get uses Find, so a campaign already tracked is reused; an unknown id hands null to
            // Remove, which throws.
            Remove(Get(pIdCampaign));
        }
    }
}
