/*
 * Declares the service-layer contracts for modules, submodules, per-tenant module order and
 * default submodules, offered modules with their own order, translation classifications and a CRM
 * queue. Each contract works on DTO types from SOMSightModels, and most calls are scoped by a
 * tenant Guid. Several contracts inherit IBaseService<T> for their DTO, and
 * IModuleDefaulSubModuleService extends IModuleService, so one implementation provides both the
 * default-submodule update and the tenant lookups.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOMSightModels;

namespace IBelleTix
{
    public interface ISubModuleService : IBaseService<SubModuleDTO>
    {
        Task<List<ModuleDTO>> GetAllSubmodulesAsync(IEnumerable<ModuleDTO> pModules);
        Task<bool> ExistSubmodulesAsync(int pModuleId);
        Task<List<SubModuleDTO>> GetSubmodulesByModuleIdAsync(int pModuleId);
    }

    public interface IModuleOrderService
    {
        Task<IEnumerable<ModuleOrderDTO>> GetAllByTenantIdAsync(Guid pTenantId);
        Task SaveModuleOrderByTenantIdAsync(Guid pTenantId, IEnumerable<ModuleOrderDTO> pModuleOrder);
        /// <summary>
        /// Synchronous, unlike the rest of this contract: it returns order DTOs for the given
        /// modules and tenant directly rather than a Task, so an implementation cannot await inside
        /// it.
        /// </summary>
        IEnumerable<ModuleOrderDTO> AddAllModuleOrderByTenantId(IEnumerable<ModuleDTO> pModuleList, Guid pTenantId);
    }

    /// <summary>Sets the default submodule of a module for a tenant.</summary>
    public interface IModuleService
    {
        Task UpdateDefaultSubModuleIdAsync(int pModuleId, int pDefaultSubModuleId, Guid TenantId);
    }

    /// <summary>
    /// Inherits UpdateDefaultSubModuleIdAsync from IModuleService, so a reference of this type can
    /// both read per-tenant defaults and change one, while code holding only IModuleService sees
    /// just the update.
    /// </summary>
    public interface IModuleDefaulSubModuleService : IModuleService
    {
        Task<IEnumerable<ModuleDefaultSubModuleDTO>> GetAllByTenantIdAsync(Guid pTenantId);
        Task<ModuleDefaultSubModuleDTO> GetByModuleIdAndTenantIdAsync(int pModuleId, Guid pTenantId);
        Task<IEnumerable<ModuleDefaultSubModuleDTO>> AddAllModuleDefaultSubModuleByTenantIdAsync(Guid pTenantId);
    }

    public interface ISOMSightOfferedModuleService : IBaseService<SOMSightOfferedModuleDTO>
    {
        Task<List<SOMSightOfferedModuleDTO>> GetAllSOMSightOfferedModuleByTenantIdAsync(Guid pTenantId);
        /// <summary>
        /// The int order argument has the same type as the per-tenant value GetOrderMaxAsync
        /// returns in ISOMSightOfferedModuleOrderService, and the plan ids must arrive as a
        /// concrete List&lt;int&gt;, not any sequence.
        /// </summary>
        Task InsertSOMSightOfferedModuleAsync(SOMSightOfferedModuleDTO pSOMSightOfferedModuleDTO, int pSOMSightOfferedModuleOrderMax, List<int> pSOMSightPlanId);
        Task UpdateSOMSightOfferedModuleNameTextIdentAsync(IEnumerable<SOMSightOfferedModuleDTO> plSOMSightOfferedModule, Guid pTenantId);
        Task DeleteSOMSightOfferedModuleByIdAsync(int pIdSOMSightOfferedModule);
        /// <summary>
        /// Synchronous and keyed by module id alone, with no tenant argument, unlike the
        /// tenant-scoped reads of this contract.
        /// </summary>
        IEnumerable<SOMSightOfferedModuleDTO> GetOfferedModulesByModule(int IdModule);
        Task<string> UpdateModuleOrderAsync(SortOfferedInformationDTO data);
        /// <summary>
        /// Returns void, so callers get no Task to await and no result to inspect.
        /// </summary>
        void EditOfferedModule(IEnumerable<SOMSightOfferedModuleDTO> offeredModules);
    }

    public interface ISOMSightOfferedModuleOrderService
    {
        Task<IEnumerable<SOMSightOfferedModuleOrderDTO>> GetAllByTenantIdAsync(Guid pTenantId);
        Task SaveModuleOrderByTenantIdAsync(Guid pTenantId, IEnumerable<SOMSightOfferedModuleOrderDTO> pModuleOrder);
        Task InsertSOMSightOfferedModuleOrderAsync(IEnumerable<SOMSightOfferedModuleOrderDTO> pSOMSightOfferedModuleOrder);
        Task<int> GetOrderMaxAsync(Guid pTenantId);
        /// <summary>
        /// An order entry is named by tenant and offered-module id together, so the same offered
        /// module under another tenant is a different key.
        /// </summary>
        Task DeleteSOMSightOfferedModuleOrdernAsync(Guid pTenantId, int pOfferedModuleId);
        Task<IEnumerable<SOMSightOfferedModuleOrderDTO>> AddAllSOMSightOfferedModuleOrderByTenantIdAsync(IEnumerable<SOMSightOfferedModuleDTO> pModuleList, Guid pTenantId);
    }

    public interface ITranslationClassificationService
    {
        Task<IEnumerable<TranslationClassificationDTO>> GetAllActiveClassifications();
        /// <summary>
        /// Paged by number and size; GetAllNumberOfItemsAsync takes the same filter, so the two
        /// pair up for a page count, for example 45 items at size 20 gives 3 pages.
        /// </summary>
        Task<IEnumerable<TranslationClassificationDTO>> GetAllClassifications(FilterTranslationClassificationDTO filterModel, int pageNumber, int pageSize);
        Task<int> GetAllNumberOfItemsAsync(FilterTranslationClassificationDTO filterModel);
        Task<TranslationClassificationDTO> GetTranslationClassificationById(int pId);
        Task InsertTranslationClassification(TranslationClassificationDTO translationClassificationDTO);
        Task UpdateTranslationClassification(TranslationClassificationDTO translationClassificationDTO);
    }

    public interface ICRMSynchronizeService
    {
        Task<IEnumerable<CRMQueueDTO>> GetAllCRMQueueAsync();
        Task InsertCRMQueueAsync(CRMQueueDTO pCRMQueueDTO);
        /// <summary>
        /// Takes only the entry's long id; the new state is not a parameter, so the implementation
        /// decides what is written.
        /// </summary>
        Task updateStateCRMQueueAsync(long pCRMQueueId);
    }
}
