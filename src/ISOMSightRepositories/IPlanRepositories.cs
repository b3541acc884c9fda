/*
 * Declares the data contracts for plans, per-range prices, device ranges, plan-to-offered-module
 * modularity rows and tenants, plus a provider of local storage folder paths. Several lookups come
 * in both synchronous and Task-returning forms that take the same parameters. Grid-style listings
 * take a LINQ expression filter with a page number and page size, and each is paired with a count
 * method that takes the same filter type. Prices are keyed by plan id, payment time cycle and plan
 * range. Device ranges are resolved from a device count within a tenant.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SOMSightModels;
using SOMSightModels.Payment;
using SOMSightModels.Tenant;

namespace ISOMSightRepositories
{
    public interface ISOMSightPlanRepository
    {
        Task<NS_TblSOMSightPlan> GetDefaultSOMSightPlanByTenantIdAsync(Guid pTenantId);
        NS_TblSOMSightPlan GetDefaultSOMSightPlanByTenantId(Guid pTenantId);
        Task<List<NS_TblSOMSightPlan>> GetAllSOMSightPlanByTenantIdAsync(Guid pTenantId);
        /// <summary>
        /// The filter is an Expression, not a compiled delegate, so a LINQ query provider can
        /// translate it. pPageNumber and pPageSize pick the slice. GetTotalPlansByTenantAsync takes
        /// the same filter type and returns the matching total.
        /// </summary>
        Task<IEnumerable<NS_TblSOMSightPlan>> GetAllSOMSightPlansAsync(Expression<Func<NS_TblSOMSightPlan, bool>> pFilter, int pPageNumber, int pPageSize);
        /// <summary>
        /// Updates a whole batch of plans in one call, scoped by pTenantId. pSource is passed
        /// through as a plain string.
        /// </summary>
        Task UpdateSOMSightPlanAsync(IEnumerable<NS_TblSOMSightPlan> pPlans, Guid pTenantId, string pSource);
        /// <summary>
        /// Unlike the other inserts in this file, returns an int to the caller.
        /// </summary>
        Task<int> InsertSOMSightPlanAsync(NS_TblSOMSightPlan pPlan);
        Task<NS_TblSOMSightPlan> GetSOMSightPlanById(int pId);
        Task<int> GetTotalPlansByTenantAsync(Expression<Func<NS_TblSOMSightPlan, bool>> pFilter);
        Task<NS_TblSOMSightPlan> GetHighestPlanByTenant(Guid pTenantId);
    }

    public interface IRangePriceByPlanRepository
    {
        /// <summary>
        /// Synchronous, and returns the price as a string rather than a number.
        /// GetRangePricePlanAsync takes the same three keys and returns the full
        /// NS_TblRangePriceByPlan row.
        /// </summary>
        string GetPriceByPlanAndRangeAndPaymentTimeCycle(int pSOMSightPlanId, PaymentTimeCycle pPaymentTimeCycle, int pPlanRange);
        Task<NS_TblRangePriceByPlan> GetRangePricePlanAsync(int pSOMSightPlanId, PaymentTimeCycle pPaymentTimeCycle, int pPlanRange);
        /// <summary>
        /// Unlike GetRangePricePlanAsync, this returns the sequence directly rather than a Task, so
        /// there is nothing to await. It also takes no plan id, only the cycle and the range.
        /// </summary>
        IEnumerable<NS_TblRangePriceByPlan> GetRangePricePlansAsync(PaymentTimeCycle pPaymentTimeCycle, int pPlanRange);
        Task InsertRangePriceByPlan(NS_TblRangePriceByPlan pPrice);
    }

    public interface IDevicesByRangeRepository
    {
        IEnumerable<NS_TblDevicesByRange> GetAllDevicesByRangeByTenantId(Guid pTenantId);
        Task<IEnumerable<NS_TblDevicesByRange>> GetAllDevicesByRangeByTenantIdAsync(Guid pTenantId);
        /// <summary>
        /// Overload of the tenant listing that takes a filter expression and paging instead of a
        /// tenant id. GetTotalDevicesByRangeByTenantAsync counts under the same filter type.
        /// </summary>
        Task<IEnumerable<NS_TblDevicesByRange>> GetAllDevicesByRangeByTenantIdAsync(Expression<Func<NS_TblDevicesByRange, bool>> pFilter, int pPageNumber, int pPageSize);
        Task<int> GetTotalDevicesByRangeByTenantAsync(Expression<Func<NS_TblDevicesByRange, bool>> pFilter);
        Task InsertDevicesByRangeAsync(NS_TblDevicesByRange pRange);
        Task<NS_TblDevicesByRange> GetDevicesByRangeById(int pId);
        /// <summary>
        /// Maps a device count within one tenant to a range id. The result is a plain int, not a
        /// nullable one.
        /// </summary>
        int GetRangeIdByNumberOfDevicesAndTenantId(int pNumberOfDevices, Guid pTenantId);
        Task UpdateDevicesByRangeAsync(NS_TblDevicesByRange pRange);
    }

    public interface ISOMSightPlanModularityRepository
    {
        /// <summary>
        /// Takes the same pair of keys, tenant and plan id, as
        /// GetSOMSightPlanModularitiesByTenantAndPlan.
        /// </summary>
        Task<IEnumerable<NS_TblSOMSightPlanModularity>> GetSOMSightPlanModularityConstraintsByTenantIdAndSOMSightPlanIdAsync(Guid pTenantId, int pSOMSightPlanId);
        Task<IEnumerable<NS_TblSOMSightPlanModularity>> GetSOMSightPlanModularitiesByTenantIdAsync(Guid pTenantId);
        IEnumerable<NS_TblSOMSightPlanModularity> GetSOMSightPlanModularitiesByTenantId(Guid pTenantId);
        Task<IEnumerable<NS_TblSOMSightPlanModularity>> GetSOMSightPlanModularitiesByTenantAndPlan(Guid pTenantId, int pPlanId);
        Task InsertSOMSightPlanModularityAsync(IEnumerable<NS_TblSOMSightPlanModularity> pItems);
        /// <summary>
        /// Removes by tenant alone; the next method narrows removal to one offered module id within
        /// that tenant.
        /// </summary>
        Task DeleteSOMSightPlanModulariByTenantIdyAsync(Guid pTenantId);
        Task DeleteSOMSightPlanModulariByTenantIdyAndOferedModuleIdAsync(Guid pTenantId, int pOferedModuleId);
    }

    public interface ITenantRepository
    {
        Task CreateAsync(NS_TblTenant pTenant);
        Task<IEnumerable<NS_TblTenant>> GetAllAsync();
        Task<IEnumerable<NS_TblTenant>> GetAllAsync(Expression<Func<NS_TblTenant, bool>> pFilter, int pPageNumber, int pPageSize);
        Task<int> GetAllNumberOfItemsAsync(Expression<Func<NS_TblTenant, bool>> pFilter);
        Task<NS_TblTenant> GetTenantBySubdomainAsync(string pSubdomain);
        NS_TblTenant GetTenantBySubdomain(string pSubdomain);
        Task<NS_TblTenant> GetTenantByIdAsync(Guid pTenantId);
        NS_TblTenant GetTenantById(Guid pTenantId);
        /// <summary>
        /// Updates from a TenantDTO rather than the NS_TblTenant entity, with the updating user's
        /// id passed alongside.
        /// </summary>
        Task UpdateTenantAsync(TenantDTO pModel, Guid pUpdatedById);
    }
}

namespace ISOMSightRepositories.Utils
{
    /// <summary>
    /// Two overloads return a local storage folder path as a string; the second is given a folder
    /// argument.
    /// </summary>
    public interface ISAM360Provider
    {
        string GetLocalStorageLogosFolder();
        string GetLocalStorageLogosFolder(string pFolder);
    }
}
