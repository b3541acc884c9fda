/*
 * Manages each tenant's module order rows, converting between NS_tblModuleOrder entities and DTOs
 * with AutoMapper's static Mapper. Reads and saves delegate to the repository. Seeding builds one
 * order row per module and commits through the unit of work.
 */
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix;
using SOMSightModels;

using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;

namespace IBelleTix
{
    public class ModuleOrderService : IModuleOrderService
    {
        private readonly IModuleOrderRepository moduleOrderRepository;
        private readonly IUnitOfWork unitOfWork;

        public ModuleOrderService(IModuleOrderRepository pModuleOrderRepository, IUnitOfWork pUnitOfWork)
        {
            moduleOrderRepository = pModuleOrderRepository;
            unitOfWork = pUnitOfWork;
        }

        public async Task<IEnumerable<ModuleOrderDTO>> GetAllByTenantIdAsync(Guid pTenantId)
        {
            return Mapper.Map<IEnumerable<NS_tblModuleOrder>, IEnumerable<ModuleOrderDTO>>(await moduleOrderRepository.GetAllByTenantIdAsync(pTenantId));
        }

        /// <summary>
        /// Maps the DTOs and passes them to the repository with the tenant id. This method does not
        /// commit, unlike the seeding method.
        /// </summary>
        public async Task SaveModuleOrderByTenantIdAsync(Guid pTenantId, IEnumerable<ModuleOrderDTO> pModuleOrder)
        {
            var _ModuleOrder = Mapper.Map<IEnumerable<ModuleOrderDTO>, IEnumerable<NS_tblModuleOrder>>(pModuleOrder);
            await moduleOrderRepository.SaveModuleOrderByTenantIdAsync(pTenantId, _ModuleOrder);
        }

        /// <summary>
        /// Each module's Order is set to its own Id, so the initial order follows module ids rather
        /// than list position. For example, modules with Id 8 then 3 get Order 8 and 3, placing
        /// module 3 first when sorted by Order.
        /// </summary>
        public IEnumerable<ModuleOrderDTO> AddAllModuleOrderByTenantId(IEnumerable<ModuleDTO> pModuleList, Guid pTenantId)
        {
            List<ModuleOrderDTO> _modOrderDTOList = new List<ModuleOrderDTO>();
            foreach (var _modDTO in pModuleList)
            {
                _modOrderDTOList.Add(new ModuleOrderDTO
                {
                    ModuleId = _modDTO.Id,
                    Order = _modDTO.Id,
                    TenantId = pTenantId
                });
            }

            var _modOrderList = Mapper.Map<IEnumerable<ModuleOrderDTO>, IEnumerable<NS_tblModuleOrder>>(_modOrderDTOList);
            moduleOrderRepository.AddRange(_modOrderList);

            // Commits the added rows synchronously before the DTOs are returned; an empty module
            // list still commits with nothing added.
            unitOfWork.Commit();
            return _modOrderDTOList;
        }
    }
}
