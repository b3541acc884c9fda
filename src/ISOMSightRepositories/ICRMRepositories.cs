/*
 * Defines repositories over country, state and campaign entities. They pair local int ids with CRM
 * Guids, and offer filtered paging with a matching count query.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SOMSightModels;

namespace ISOMSightRepositories
{
    public interface ICountryRepository
    {
        /// <summary>
        /// GetCountryById is async, while GetCountryByID differs only in case and is synchronous.
        /// </summary>
        IEnumerable<NS_TblCountry> GetAllCountries();
        Task<NS_TblCountry> GetCountryById(int pIdCountry);
        NS_TblCountry GetCountryByID(int pIdCountry);
        Task<NS_TblCountry> GetCountryByNameAsync(string pName);
        /// <summary>
        /// Takes a LINQ filter with page number and size; the count below uses the same filter.
        /// </summary>
        Task<IEnumerable<NS_TblCountry>> GetAllCountriesAsync(Expression<Func<NS_TblCountry, bool>> pFilter, int pPageNumber, int pPageSize);
        Task<int> GetAllNumberOfItemsAsync(Expression<Func<NS_TblCountry, bool>> pFilter);
        /// <summary>
        /// Maps from a CRM Guid to a country; the two methods after it map a country id back to its
        /// CRM Guid.
        /// </summary>
        NS_TblCountry GetCountryByCRMId(Guid pCRMId);
        Task<Guid> GetCRMIdByCountryIdAsync(int pCountryId);
        Guid GetCRMIdByCountryId(int pCountryId);
        Task UpdateCountryRegion(NS_TblCountry pCountry);
        Task InsertCountry(NS_TblCountry pCountry);
        Task UpdateCountry(NS_TblCountry pCountry);
        Task DeleteCountry(NS_TblCountry pCountry);
    }

    /// <summary>
    /// Insert and update take whole entities, while delete takes only a state id.
    /// </summary>
    public interface IStatesRepository
    {
        Task<IEnumerable<NS_TblStates>> GetAllStatesAsync();
        Task<IEnumerable<NS_TblStates>> GetStatesByCountryIdAsync(int pCountryId);
        Task<Guid> GetCRMIdByStateIdAsync(int pStateId);
        Task InsertState(NS_TblStates pState);
        Task UpdateState(NS_TblStates pState);
        /// <summary>
        /// Unlike DeleteCountry, this takes an id rather than an entity.
        /// </summary>
        Task DeleteState(int pStateId);
    }

    /// <summary>
    /// Campaign lookups are mostly scoped to a tenant, by Guid, by CRM Guid or by default flag.
    /// </summary>
    public interface ICampaignRepository
    {
        Task<IEnumerable<NS_TblCampaign>> GetAllCampaignsAsync();
        Task<IEnumerable<NS_TblCampaign>> GetAllCampaignsAsync(Expression<Func<NS_TblCampaign, bool>> pFilter, int pPageNumber, int pPageSize);
        Task<int> GetAllNumberOfItemsAsync(Expression<Func<NS_TblCampaign, bool>> pFilter);
        Task<IEnumerable<NS_TblCampaign>> GetAllCampaignsByTenantIdAsync(Guid pTenantId);
        Task<NS_TblCampaign> GetCampaignByIdAsync(int pIdCampaign);
        /// <summary>
        /// The same campaign Guid is looked up within a given tenant.
        /// </summary>
        Task<NS_TblCampaign> GetCampaignByGuidAsync(Guid pCampaingGuid, Guid pTenantId);
        Task<NS_TblCampaign> GetDefaultCampaignByTenantAsync(Guid pTenantId);
        Guid GetCRMIdByCampaignId(int pIdCampaign);
        Task<NS_TblCampaign> GetCampaignByGuidCRMAsync(Guid pCRMCampaignId, Guid pTenantId);
        /// <summary>
        /// Returns an int, while the default-campaign check below returns a bool.
        /// </summary>
        Task<int> ExistCampaignByGuid(Guid pCampaingGuid, Guid pTenantId);
        Task<bool> ExistsDefaultCampaingByTenantIdAsync(Guid pTenantId);
        /// <summary>
        /// Insert and delete are synchronous, while the update between them is async.
        /// </summary>
        void InsertCampaign(NS_TblCampaign pCampaign);
        Task UpdateCampaignAsync(NS_TblCampaign pCampaign);
        void DeleteCampaign(int pIdCampaign);
    }
}
