/*
 * Declares service contracts for plans, device-count ranges and their prices, plan-to-module
 * modularity, tenants and tenant file storage. Plan prices are looked up by plan id, a
 * PaymentTimeCycle and a range, and these keys recur across IRangePriceByPlanService and
 * GetPlansDefinition. Many reads come as async and sync pairs, and listings take a filter DTO with
 * page number and size, with a separate count method for the same filter. The file-storage
 * contract in IBelleTix.Files resolves and saves per-tenant logos, favicon, module images and
 * downloadable documents under a caller-supplied server path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOMSightModels;
using SOMSightModels.Files;
using SOMSightModels.Payment;
using SOMSightModels.SAMLive;
using SOMSightModels.Tenant;

namespace IBelleTix
{
    public interface ISOMSightPlanService
    {
        Task<SOMSightPlanDTO> GetDefaultSOMSightPlanByTenantIdAsync(Guid pTenantId);
        /// <summary>
        /// Same lookup as the async method above but blocking; keep the two in step when changing
        /// how the default plan is chosen.
        /// </summary>
        SOMSightPlanDTO GetDefaultSOMSightPlanByTenantId(Guid pTenantId);
        Task<List<SOMSightPlanDTO>> GetAllSOMSightPlanByTenantIdAsync(Guid pTenantId);
        /// <summary>
        /// Overload sharing its name with the tenant-only read; the filter DTO carries AllTenant,
        /// SelectedTenantId and PlanName, and GetTotalPlansByTenantAsync takes the same filter for
        /// the total.
        /// </summary>
        Task<IEnumerable<SOMSightPlanDTO>> GetAllSOMSightPlanByTenantIdAsync(FilterSOMSightPlanDTO pFilterModel, int pPageNumber, int pPageSize);
        Task UpdateSOMSightPlanAsync(IEnumerable<SOMSightPlanDTO> pSOMSightPlanDTO, Guid pTenantId, string source);
        Task InsertSOMSightPlanAsync(SOMSightPlanDTO pSOMSightPlanDTO);
        Task UpdateSingleSOMSightPlanAsync(SOMSightPlanDTO pSOMSightPlanDTO);
        /// <summary>
        /// Returns a string, as UpdateModuleOrderAsync does for offered modules.
        /// </summary>
        Task<string> UpdateOrderSOMSightPlanAsync(IEnumerable<SOMSightPlanDTO> plans);
        Task<int> GetTotalPlansByTenantAsync(FilterSOMSightPlanDTO pFilterModel);
        Task<SOMSightPlanDTO> GetSOMSightPlanById(int pId);
        /// <summary>
        /// Each result row holds both a monthly and an annual decimal for one plan and range, so
        /// one row covers both payment cycles.
        /// </summary>
        Task<IEnumerable<SOMSightPlanPricesByRangeDTO>> GetPricesByRange(Guid _tenantId, int pPlanId);
        Task SavePricesByRange(IEnumerable<SOMSightPlanPricesByRangeDTO> pPricesByRange);
        Task<SOMSightPlanDTO> GetHighestPlanByTenant(Guid pTenantId);
    }

    public interface IRangePriceByPlanService
    {
        /// <summary>
        /// The price comes back as a string, matching RangePriceByPlanDTO.Value and
        /// NS_TblRangePriceByPlan.Value, which keep it as text; a caller doing arithmetic has to
        /// parse it.
        /// </summary>
        string GetPriceByPlanAndRangeAndPaymentTimeCycle(int pSOMSightPlanId, PaymentTimeCycle pPaymentTimeCycle, int pPlanRange);
        Task<RangePriceByPlanDTO> GetRangePricePlanAsync(int pSOMSightPlanId, PaymentTimeCycle pPaymentTimeCycle, int pPlanRange);
        /// <summary>
        /// Despite the Async suffix this returns IEnumerable synchronously, not a Task, and its key
        /// has no plan id, only cycle and range.
        /// </summary>
        IEnumerable<RangePriceByPlanDTO> GetRangePricePlansAsync(PaymentTimeCycle pPaymentTimeCycle, int pPlanRange);
    }

    public interface IDevicesByRangeService
    {
        /// <summary>
        /// Synchronous and unpaged, for one tenant; the async overload below is the filtered, paged
        /// one.
        /// </summary>
        IEnumerable<DevicesByRangeDTO> GetAllDevicesByRangeByTenantId(Guid TenantId);
        Task<IEnumerable<DevicesByRangeDTO>> GetAllDevicesByRangeByTenantIdAsync(FilterDevicesByRangeDTO _filterModel, int _pageNumber, int _pageSize);
        Task<int> GetTotalDevicesByRangeByTenantAsync(FilterDevicesByRangeDTO _filterModel);
        Task InsertDevicesByRangeAsync(DevicesByRangeDTO devicesByRangeDTO);
        Task<DevicesByRangeDTO> GetDevicesByRangeById(int pId);
        Task UpdateDevicesByRangeAsync(DevicesByRangeDTO devicesByRangeDTO);
    }

    public interface ISOMSightPlanModularityService : IBaseService<SOMSightPlanModularityDTO>
    {
        Task<List<SOMSightPlanModularityDTO>> GetSOMSightPlanModularityConstraintsByTenantIdAndSOMSightPlanIdAsync(Guid pTenantId, int pSOMSightPlanId);
        Task<List<SOMSightPlanModularityDTO>> GetAllSOMSightPlanModularityConstraintsByTenantIdAndSOMSightPlanIdAsync(Guid pTenantId);
        /// <summary>
        /// Takes a LanguageId string besides tenant, cycle and range, and is synchronous, unlike
        /// GetPlanDefinitionByPlan.
        /// </summary>
        IEnumerable<SOMSightPlanDefinitionDTO> GetPlansDefinition(Guid pTenantId, PaymentTimeCycle paymentCycle, int pPlanRange, string LanguageId);
        Task<SOMSightPlanDefinitionDTO> GetPlanDefinitionByPlan(Guid pTenantId, int pPlanId);
        Task InsertSOMSightPlanModularityAsync(IEnumerable<SOMSightPlanModularityDTO> pSOMSightPlanDTO);
        /// <summary>
        /// Keyed by tenant alone, while the next method adds an offered-module id to narrow the
        /// key.
        /// </summary>
        Task DeleteSOMSightPlanModularitByTenantIdyAsync(Guid pTenantId);
        Task DeleteSOMSightPlanModulariByTenantIdyAndOferedModuleIdAsync(Guid pTenantId, int pOferedModuleId);
    }

    public interface ITenantService
    {
        /// <summary>
        /// The creator's Guid is passed apart from the tenant data, as the updater's is in
        /// UpdateTenant.
        /// </summary>
        Task CreateAsync(TenantDTO pData, Guid pCreatedById);
        Task<IEnumerable<TenantDTO>> GetAllAsync();
        Task<TenantDTO> GetTenantBySubdomainAsync(string pSubsomain);
        TenantDTO GetTenantBySubdomain(string pSubsomain);
        Task<TenantDTO> GetTenantByIdAsync(Guid pTenantId);
        TenantDTO GetTenantById(Guid pTenantId);
        Task UpdateTenant(TenantDTO pModel, Guid pUpdatedById);
        Task<IEnumerable<TenantDTO>> GetAllAsync(FilterTenantDTO pFilterModel, int pPageNumber, int pPageSize);
        Task<int> GetAllNumberOfItemsAsync(FilterTenantDTO pFilterModel);
        Task<TenantSkinDTO> GetTenantSkinAsync(Guid pTenantId, string pServerPath);
        TenantSkinDTO GetTenantSkin(Guid pTenantId, string pServerPath);
    }
}

namespace IBelleTix.Files
{
    /// <summary>
    /// Every method takes a server path, so the storage root comes from the caller rather than the
    /// contract; most take a Guid tenant id, but GetFileUrlRequestAsync and SaveImageAsync take an
    /// int tenant id instead.
    /// </summary>
    public interface IFileManagerLocalStorageService
    {
        Task<string> GetTenantMainLogoPathAsync(Guid pTenantId, string pServerPath);
        /// <summary>
        /// The URL getters take the tenant subdomain besides the server path, while
        /// GetTenantMainLogoPathAsync does not.
        /// </summary>
        Task<string> GetTenantMainLogoUrlAsync(Guid pTenantId, string pServerPath, string subdomain);
        string GetTenantMainLogoUrl(Guid pTenantId, string pServerPath, string subdomain);
        Task<string> GetTenantSecondaryLogoUrlAsync(Guid pTenantId, string pServerPath, string subdomain);
        string GetTenantSecondaryLogoUrl(Guid pTenantId, string pServerPath, string subdomain);
        Task<string> GetTenantFaviconUrlAsync(Guid pTenantId, string pServerPath, string subdomain);
        string GetTenantFaviconUrl(Guid pTenantId, string pServerPath, string subdomain);
        Task<string> SaveTenantMainLogoAsync(Guid pTenantId, string pServerPath, FileDTO pFile);
        Task<string> SaveTenantSecondaryLogoAsync(Guid pTenantId, string pServerPath, FileDTO pFile);
        Task<string> SaveTenantFaviconAsync(Guid pTenantId, string pServerPath, FileDTO pFile);
        /// <summary>
        /// Documents are chosen by language as well as tenant and come back as a DownloadFileDTO,
        /// not as a path or URL string.
        /// </summary>
        Task<DownloadFileDTO> GetMyPlatformManualByTenantAsync(Guid pTenantId, int pMyPlatformId, string pServerPath, string LanguageId);
        Task<DownloadFileDTO> GetTermsAndConditionsByTenantAndLaguageAsync(Guid pTenantId, string pServerPath, string LanguageID);
        Task<DownloadFileDTO> GetDataProtectionByTenantAndLaguageAsync(Guid pTenantId, string pServerPath, string LanguageID);
        Task<string> GetTenantModuleLogoPathAsync(Guid pTenantId, int pModuleId, string pServerPath, string pSubdomain);
        Task<string> SaveModuleImageAsync(Guid pTenantId, string pServerPath, FileDTO pFile, int pModuleId);
        Task<string> GetFileUrlRequestAsync(int pTenantId, string pServerPath, string imageName);
        Task<string> SaveImageAsync(int pTenantId, string pServerPath, FileDTO pFile, string pImageName);
    }
}
