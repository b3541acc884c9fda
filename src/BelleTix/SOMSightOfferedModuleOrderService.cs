/*
 * Manages per-tenant order rows for offered modules, mapping between
 * NS_TblSOMSightOfferedModuleOrder entities and DTOs with AutoMapper's static Mapper. Insert and
 * delete call the repository and then CommitAsync on the unit of work. Save and seeding only hand
 * data to the repository. GetOrderMaxAsync passes through the repository's maximum order value for
 * a tenant.
 */
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix;
using SOMSightModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;

namespace IBelleTix
{
   public class SOMSightOfferedModuleOrderService : ISOMSightOfferedModuleOrderService
    {
        private readonly ISOMSightOfferedModuleOrderRepository moduleOrderRepository;
        protected IUnitOfWork unitOfWork;
        public SOMSightOfferedModuleOrderService(ISOMSightOfferedModuleOrderRepository pModuleOrderRepository, IUnitOfWork pUnitOfWork)
        {
            moduleOrderRepository = pModuleOrderRepository;
            unitOfWork = pUnitOfWork;
        }

        public async Task<IEnumerable<SOMSightOfferedModuleOrderDTO>> GetAllByTenantIdAsync(Guid pTenantId)
        {
            return Mapper.Map<IEnumerable<NS_TblSOMSightOfferedModuleOrder>, IEnumerable<SOMSightOfferedModuleOrderDTO>>(await moduleOrderRepository.GetAllByTenantIdAsync(pTenantId));
        }

        /// <summary>
        /// Maps the DTOs and delegates to the repository with the tenant id; no commit is made in
        /// this method.
        /// </summary>
        public async Task SaveModuleOrderByTenantIdAsync(Guid pTenantId, IEnumerable<SOMSightOfferedModuleOrderDTO> pModuleOrder)
        {
            var _moduleOrder = Mapper.Map<IEnumerable<SOMSightOfferedModuleOrderDTO>, IEnumerable<NS_TblSOMSightOfferedModuleOrder>>(pModuleOrder);
            await moduleOrderRepository.SaveSOMSightOfferedModuleOrderByTenantIdAsync(pTenantId, _moduleOrder);
        }

        /// <summary>
        /// The repository call must finish before CommitAsync so that the inserted rows are part of
        /// the commit.
        /// </summary>
        public  async Task InsertSOMSightOfferedModuleOrderAsync(IEnumerable<SOMSightOfferedModuleOrderDTO> pSOMSightOfferedModuleOrder)
        {
            var _moduleOrder = Mapper.Map<IEnumerable<SOMSightOfferedModuleOrderDTO>, IEnumerable<NS_TblSOMSightOfferedModuleOrder>>(pSOMSightOfferedModuleOrder);
            await moduleOrderRepository.InsertSOMSightOfferedModuleOrderAsync(_moduleOrder);
            await unitOfWork.CommitAsync();
        }
        /// <summary>
        /// Returns whatever maximum order value the repository computes for the tenant.
        /// </summary>
        public async Task<int> GetOrderMaxAsync(Guid pTenantId)
        {
            return await moduleOrderRepository.GetOrderMaxAsync(pTenantId);
        }

        /// <summary>
        /// Removes the order row for one offered module of the tenant, then commits so the removal
        /// is saved.
        /// </summary>
        public async Task DeleteSOMSightOfferedModuleOrdernAsync(Guid pTenantId, int pOfferedModuleId)
        {
            await moduleOrderRepository.DeleteSOMSightOfferedModuleOrderAsync(pTenantId, pOfferedModuleId);
            await unitOfWork.CommitAsync();
        }
        /// <summary>
        /// Seeds order rows for a tenant, one per offered module, setting Order to the module's Id.
        /// For example, ids 5 and 2 give Order 5 and 2. The work runs inside Task.Run. The rows are
        /// added to the repository, and CommitAsync is not called here.
        /// </summary>
        public async Task<IEnumerable<SOMSightOfferedModuleOrderDTO>> AddAllSOMSightOfferedModuleOrderByTenantIdAsync(IEnumerable<SOMSightOfferedModuleDTO> pModuleList, Guid pTenantId)
        {
            return await Task.Run(() => 
            {
                List<SOMSightOfferedModuleOrderDTO> _modOrderDTOList = new List<SOMSightOfferedModuleOrderDTO>();

                foreach (var item in pModuleList)
                {
                    _modOrderDTOList.Add(new SOMSightOfferedModuleOrderDTO
                    {
                        OfferedModuleId = item.Id,
                        Order = item.Id,
                        TenantId = pTenantId
                    });
                }

                // Mapping happens after the list is complete, so the entities and the returned
                // DTOs hold the same values in the same order.
                var _modOrderList = Mapper.Map<IEnumerable<SOMSightOfferedModuleOrderDTO>, IEnumerable<NS_TblSOMSightOfferedModuleOrder>>(_modOrderDTOList);
                moduleOrderRepository.AddRange(_modOrderList);

                return _modOrderDTOList;
            });
        }
    }
}
