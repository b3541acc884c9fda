/*
 * Declares data-access contracts that match the module services but work on NS_tbl entity types
 * instead of DTOs: submodules, module order, default submodules, offered modules and their order,
 * translation classifications, a CRM queue and temporary users. Most extend the generic
 * IRepository<T> for their entity and add tenant-scoped reads and writes. The translation
 * classification repository filters with LINQ expressions, whereas the matching service takes a
 * filter DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SOMSightModels;
using SOMSightModels.Users;

namespace ISOMSightRepositories
{
    /// <summary>
    /// Does not extend IRepository&lt;T&gt;, unlike its neighbours; its one member adds a module
    /// and returns an NS_tblModule entity instead of nothing.
    /// </summary>
    public interface IModuleRepository
    {
        NS_tblModule AddReturnEntity(NS_tblModule pModule);
    }

    /// <summary>
    /// Adds nothing to IRepository&lt;NS_tblSubModule&gt;; it gives submodules their own injectable
    /// type.
    /// </summary>
    public interface ISubModuleRepository : IRepository<NS_tblSubModule>
    {
    }

    public interface IModuleOrderRepository : IRepository<NS_tblModuleOrder>
    {
        Task<IEnumerable<NS_tblModuleOrder>> GetAllByTenantIdAsync(Guid pTenantId);
        Task SaveModuleOrderByTenantIdAsync(Guid pTenantId, IEnumerable<NS_tblModuleOrder> pModuleOrder);
    }

    public interface IModuleDefaulSubModuleRepository : IRepository<NS_tblModuleDefaultSubModule>
    {
        Task<IEnumerable<NS_tblModuleDefaultSubModule>> GetAllByTenantIdAsync(Guid pTenantId);
        Task<NS_tblModuleDefaultSubModule> GetByModuleIdAndTenantIdAsync(int pModuleId, Guid pTenantId);
        Task UpdateDefaultSubModuleIdAsync(int pModuleId, int pDefaultSubModuleId, Guid pTenantId);
    }

    public interface ISOMSightOfferedModuleRepository : IRepository<NS_TblSOMSightOfferedModule>
    {
        Task<List<NS_TblSOMSightOfferedModule>> GetAllSOMSightOfferedModuleByTenantIdAsync(Guid pTenantId);
        Task InsertSOMSightOfferedModuleAsync(NS_TblSOMSightOfferedModule pModule, int pSOMSightOfferedModuleOrderMax, List<int> pSOMSightPlanId);
        Task UpdateSOMSightOfferedModuleNameTextIdentAsync(IEnumerable<NS_TblSOMSightOfferedModule> plModules, Guid pTenantId);
        Task DeleteSOMSightOfferedModuleByIdAsync(int pIdSOMSightOfferedModule);
        IEnumerable<NS_TblSOMSightOfferedModule> GetOfferedModulesByModule(int pModuleId);
        void EditOfferedModule(IEnumerable<NS_TblSOMSightOfferedModule> pModules);
    }

    public interface ISOMSightOfferedModuleOrderRepository : IRepository<NS_TblSOMSightOfferedModuleOrder>
    {
        Task<IEnumerable<NS_TblSOMSightOfferedModuleOrder>> GetAllByTenantIdAsync(Guid pTenantId);
        /// <summary>
        /// Named SaveSOMSightOfferedModuleOrderByTenantIdAsync here, while the service method is
        /// SaveModuleOrderByTenantIdAsync; search for both names when renaming.
        /// </summary>
        Task SaveSOMSightOfferedModuleOrderByTenantIdAsync(Guid pTenantId, IEnumerable<NS_TblSOMSightOfferedModuleOrder> pModuleOrder);
        Task InsertSOMSightOfferedModuleOrderAsync(IEnumerable<NS_TblSOMSightOfferedModuleOrder> pModuleOrder);
        Task<int> GetOrderMaxAsync(Guid pTenantId);
        Task DeleteSOMSightOfferedModuleOrderAsync(Guid pTenantId, int pOfferedModuleId);
    }

    public interface ITranslationClassificationRepository
    {
        Task<IEnumerable<NS_TblTranslationClassification>> GetAllActiveClassifications();
        /// <summary>
        /// The expression is a predicate over the entity, with paging after it;
        /// GetAllNumberOfItemsAsync below takes the same predicate for the total.
        /// </summary>
        Task<IEnumerable<NS_TblTranslationClassification>> GetAllClassificationsAsync(Expression<Func<NS_TblTranslationClassification, bool>> pFilter, int pPageNumber, int pPageSize);
        Task<int> GetAllNumberOfItemsAsync(Expression<Func<NS_TblTranslationClassification, bool>> pFilter);
        Task<NS_TblTranslationClassification> GetTranslationClassificationById(int pId);
        Task InsertTranslationClassification(NS_TblTranslationClassification pClassification);
        Task UpdateTranslationClassification(NS_TblTranslationClassification pClassification);
    }

    public interface ICRMQueueRepository
    {
        Task<IEnumerable<NS_TblCRMQueue>> GetAllCRMQueueAsync();
        Task InsertCRMQueueAsync(NS_TblCRMQueue pItem);
        /// <summary>
        /// Lower-case name, matching ICRMSynchronizeService.updateStateCRMQueueAsync; the id is a
        /// long there too.
        /// </summary>
        Task updateStateCRMQueueAsync(long pId);
    }

    public interface ITempUsersRepository
    {
        /// <summary>
        /// Synchronous with no return value, so no result comes back to the caller.
        /// </summary>
        void CreateUser(NS_TblUsersTemp pUser);
    }
}
