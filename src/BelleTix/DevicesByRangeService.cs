/*
 * Serves a tenant's device-count ranges as DTOs: it reads entities from the devices-by-range
 * repository and maps them with the static AutoMapper Mapper. The paged list and the total count
 * both build their filter with BuildPredicate, so a page and its count use the same tenant
 * condition. Inserts and updates pass a mapped entity to the repository and then call CommitAsync
 * on the unit of work.
 */
using SOMSightModels;
using SOMSightModels.Shared;
using ISOMSightRepositories.Common;
using SOMSightRepositories.Utils;
using BelleTix;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using System.Linq.Expressions;
using ISOMSightRepositories;
using IBelleTix;

namespace BelleTix
{
    public class DevicesByRangeService : IDevicesByRangeService
    {
        /// <summary>
        /// Holds the repository for NS_TblDevicesByRange rows; each write through it is followed by
        /// a commit on unitOfWork.
        /// </summary>
        private ISOMSightRepositories.IDevicesByRangeRepository _devicesByRangeRepository;
        protected IUnitOfWork unitOfWork;
        public DevicesByRangeService(ISOMSightRepositories.IDevicesByRangeRepository pDevicesByRangeRepository, IUnitOfWork pUnitOfWork)
        {
            _devicesByRangeRepository = pDevicesByRangeRepository;
            unitOfWork = pUnitOfWork;
        }
        public IEnumerable<DevicesByRangeDTO> GetAllDevicesByRangeByTenantId(Guid TenantId)
        {
            return Mapper.Map<IEnumerable<NS_TblDevicesByRange>, IEnumerable<DevicesByRangeDTO>>(_devicesByRangeRepository.GetAllDevicesByRangeByTenantId(TenantId));
        }

        /// <summary>
        /// The page number and page size go to the repository unchanged; this service applies no
        /// paging of its own.
        /// </summary>
        public async Task<IEnumerable<DevicesByRangeDTO>> GetAllDevicesByRangeByTenantIdAsync(FilterDevicesByRangeDTO _filterModel, int _pageNumber, int _pageSize)
        {
            Expression<Func<NS_TblDevicesByRange, bool>> predicate = BuildPredicate(_filterModel);
            return Mapper.Map<IEnumerable<NS_TblDevicesByRange>, IEnumerable<DevicesByRangeDTO>>(await _devicesByRangeRepository.GetAllDevicesByRangeByTenantIdAsync(predicate, _pageNumber, _pageSize));
        }
        
        /// <summary>
        /// Starts from PredicateBuilder.True, which matches every row. It adds a tenant equality
        /// only when AllTenant is false. For example, AllTenant true returns the ranges of all
        /// tenants. A null pModel throws NullReferenceException at the AllTenant check.
        /// </summary>
        private Expression<Func<NS_TblDevicesByRange, bool>> BuildPredicate(FilterDevicesByRangeDTO pModel)
        {
            var predicate = PredicateBuilder.True<NS_TblDevicesByRange>();

            if (!pModel.AllTenant)
            {
                // The lambda captures pModel, so SelectedTenantId is read when the repository
                // evaluates the expression, not when this line runs.
                predicate = predicate.And(x => x.TenantId.Equals(pModel.SelectedTenantId));
            }
            return predicate;

        }

        /// <summary>
        /// Uses the same predicate as the paged list, so the total counts the rows that the pages
        /// split up.
        /// </summary>
        public async Task<int> GetTotalDevicesByRangeByTenantAsync(FilterDevicesByRangeDTO _filterModel)
        {
            Expression<Func<NS_TblDevicesByRange, bool>> predicate = BuildPredicate(_filterModel);
            return await _devicesByRangeRepository.GetTotalDevicesByRangeByTenantAsync(predicate);
        }

        public async Task InsertDevicesByRangeAsync(DevicesByRangeDTO devicesByRangeDTO)
        {
            await _devicesByRangeRepository.InsertDevicesByRangeAsync(Mapper.Map<DevicesByRangeDTO, NS_TblDevicesByRange>(devicesByRangeDTO));
            // The insert is committed only here, after the repository call has returned.
            await unitOfWork.CommitAsync();
        }

        public async Task<DevicesByRangeDTO> GetDevicesByRangeById(int pId)
        {
            return Mapper.Map<NS_TblDevicesByRange, DevicesByRangeDTO>( await _devicesByRangeRepository.GetDevicesByRangeById(pId));
        }

        public async Task UpdateDevicesByRangeAsync(DevicesByRangeDTO devicesByRangeDTO)
        {
            await _devicesByRangeRepository.UpdateDevicesByRangeAsync(Mapper.Map<DevicesByRangeDTO, NS_TblDevicesByRange>(devicesByRangeDTO));
            // The update is committed only here, after the repository call has returned.
            await unitOfWork.CommitAsync();
        }
    }
}
