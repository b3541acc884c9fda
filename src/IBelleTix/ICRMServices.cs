/*
 * Contracts for the CRM link and for the local tables that mirror it. ICRMServices reads and
 * writes leads, contacts, accounts, campaigns and activities in the CRM. ICountryService,
 * IStatesService and ICampaignService manage local country, state and campaign records, can map
 * those records to CRM Guids, and each offers a method that synchronizes with the CRM.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOMSightModels;
using SOMSightModels.Country;
using SOMSightModels.CRM;

namespace IBelleTix
{
    public interface ICRMServices
    {
        /// <summary>
        /// The synchronous insert returns Guid?, so it can report that no id was obtained, whereas
        /// the async version returns a plain Guid.
        /// </summary>
        Guid? InsertCRMLead(CRMLeadDTO pCRMLeadDTO);
        Task<Guid> InsertCRMLeadAsync(CRMLeadDTO pCRMLeadDTO);
        /// <summary>
        /// updateStatus defaults to false, so the status is only touched when a caller asks for it.
        /// </summary>
        Task UpdateCRMLeadAsync(CRMLeadDTO pCRMLeadDTO, bool updateStatus = false);
        Task UpdateCRMLeadStatusReasonAsync(Guid pLeadId, CRMSOMSightStatusCode pStatusCode);
        Task DeleteCRMLead(CRMLeadDTO pLead);
        Task InsertCRMActivityAsync(CRMTask pCRMTaskDTO);
        bool ValidateLeadIdPassword(Guid pIdLead, string pEmail, string pPassword);
        Task<Guid> InsertCRMAccount(CRMLeadDTO account);
        Task UpdateCRMAccountAsync(CRMLeadDTO account);
        CRMContactDTO GetCRMContactById(Guid IdContact);
        Task<Guid> InsertCRMContactAsync(CRMLeadDTO pCRMContactDTO);
        Task UpdateCRMContactAsync(CRMLeadDTO pCRMContactDTO);
        Task<IEnumerable<CRMCampaignDTO>> GetAllCRMCampaignsAsync();
        CRMCampaignDTO GetCRMCampaigncById(Guid IdCampaign);
        Guid? InsertCRMCampaign(CRMCampaignDTO pCRMContactDTO);
        void UpdateCRMCampaign(CRMCampaignDTO pCRMCampaignDTO);
        Task<IEnumerable<CRMStateDTO>> GetAllCRMStatesAsync();
        Task<IEnumerable<CRMCountryDTO>> GetAllCRMCountriesAsync();
        Task<CRMLeadDTO> GetCRMLeadByEMailAsync(string eMail);
        CRMLeadDTO GetCRMLeadById(Guid IdLead);
        void DeleteEntity(string pEntityName, Guid pEntityId);
        /// <summary>
        /// The entity and column are passed as strings, so they must be the logical names the CRM
        /// uses.
        /// </summary>
        Task<Guid> ValidEntityForEmail(string pEntity, string pColumn, string pEmailValue);
        Task SyncronizeLeadsCRMtoSomsight();
        void UpdateSOMSightStatus(Guid pLeadId, CRMSOMSightStatusCode pSOMSightStatus);
        void UpdateAssessmentStatus(Guid pLeadId, CRMAssessmentStatusCode pAssessmentStatus);
        void AddAssessmentOptionValue();
    }

    /// <summary>
    /// GetCountryById and GetCountryByID differ only in letter case, which C# treats as distinct
    /// names: the first returns a Task and the second returns the DTO directly.
    /// </summary>
    public interface ICountryService
    {
        IEnumerable<CountryDTO> GetAllCountries();
        Task<CountryDTO> GetCountryById(int pIdCountry);
        CountryDTO GetCountryByID(int pIdCountry);
        Task<CountryDTO> GetCountryByNameAsync(string pName);
        Task<IEnumerable<CountryDTO>> GetAllCountriesAsync(FilterCountriesGridDTO pFilterModel, int pPageNumber, int pPageSize);
        Task<int> GetAllNumberOfItemsAsync(FilterCountriesGridDTO pFilterModel);
        CountryDTO GetCountryByCountryCRMId(Guid CRMId);
        Task<Guid> GetCRMIdByCountryIdAsync(int pCountrId);
        Task UpdateCountryRegion(CountryDTO pCountry);
        Task SyncronizeCRIM();
    }

    public interface IStatesService
    {
        Task<IEnumerable<StatesDTO>> GetAllStatesAsync();
        Task<IEnumerable<StatesDTO>> GetStatesByCountryIdAsync(int countryId);
        Task<Guid> GetCRMIdByStateIdAsync(int pStateId);
        Task SyncronizeCRM();
    }

    /// <summary>
    /// GetCampaignByGuidAsync, GetCampaignByGuidCRMAsync and ExistCampaignByGuid need the tenant id
    /// alongside the Guid, while the lookup by integer id does not.
    /// </summary>
    public interface ICampaignService
    {
        Task<IEnumerable<CampaignDTO>> GetAllCampaignsAsync();
        Task<IEnumerable<CampaignDTO>> GetAllCampaignsAsync(FilterCampaignDTO filterModel, int pPageNumber, int pPageSize);
        Task<int> GetAllNumberOfItemsAsync(FilterCampaignDTO pFilterModel);
        Task<IEnumerable<CampaignDTO>> GetAllCampaignsByTenantIdAsync(Guid TenantId);
        Task<CampaignDTO> GetCampaignByIdAsync(int IdCampaign);
        Task<CampaignDTO> GetCampaignByGuidAsync(Guid pCampaignGuid, Guid TenantId);
        Task<CampaignDTO> GetCampaignByGuidCRMAsync(Guid pCRMCampaignId, Guid pTenantId);
        /// <summary>
        /// Returns an int rather than a bool, so callers compare the result instead of testing it
        /// directly.
        /// </summary>
        Task<int> ExistCampaignByGuid(Guid pCampaingGuid, Guid pTenantId);
        Task InsertCampaignAsync(CampaignDTO newCampaign, Guid UserId, Guid TenantId);
        Task UpdateCampaignAsync(CampaignDTO Campaign, Guid UserId);
        void DeleteCampaign(int IdCampaign);
        Task SyncronizeCampaings();
        Task DeleteCampaingsFromCRM();
    }
}
