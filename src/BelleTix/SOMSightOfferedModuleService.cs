/*
 * Maps offered-module DTOs to table entities with the static AutoMapper `Mapper` and passes them
 * to the offered-module repository. Every async write follows the same pattern: one repository
 * call, then one `CommitAsync` on the shared unit of work. `UpdateModuleOrderAsync` works through
 * the separate order service instead. It reconciles a tenant's stored module order rows with an
 * incoming list: it rewrites the rows that already exist and inserts the missing ones, then
 * commits once. It reports failure as a returned message instead of throwing.
 */
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix;
using SOMSightModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;

namespace BelleTix
{
    public class SOMSightOfferedModuleService : ISOMSightOfferedModuleService
    {
        private readonly ISOMSightOfferedModuleRepository somsightOfferedRepository;
        private readonly ISOMSightOfferedModuleOrderService somsightOfferedModuleOrderService;
        /// <summary>
        /// Shared with the order service's writes in `UpdateModuleOrderAsync`, which stage their
        /// changes and rely on the single commit made here.
        /// </summary>
        protected IUnitOfWork unitOfWork;

        public SOMSightOfferedModuleService(ISOMSightOfferedModuleRepository pSomsightOfferedRepository, IUnitOfWork pUnitOfWork, ISOMSightOfferedModuleOrderService pSomsightOfferedModuleOrderService)
        {
            somsightOfferedRepository = pSomsightOfferedRepository;
            unitOfWork = pUnitOfWork;
            somsightOfferedModuleOrderService = pSomsightOfferedModuleOrderService;
        }

        public void Add(SOMSightOfferedModuleDTO entity)
        {
            throw new NotImplementedException();
        }

        public void AddRange(IEnumerable<SOMSightOfferedModuleDTO> entities)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<SOMSightOfferedModuleDTO> Find(System.Linq.Expressions.Expression<Func<SOMSightOfferedModuleDTO, bool>> predicate)
        {
            throw new NotImplementedException();
        }

        public SOMSightOfferedModuleDTO Get(int id)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<SOMSightOfferedModuleDTO> GetAll()
        {
            throw new NotImplementedException();
        }

        public void Remove(SOMSightOfferedModuleDTO entity)
        {
            throw new NotImplementedException();
        }

        public void RemoveRange(IEnumerable<SOMSightOfferedModuleDTO> entities)
        {
            throw new NotImplementedException();
        }

        public async Task<List<SOMSightOfferedModuleDTO>> GetAllSOMSightOfferedModuleByTenantIdAsync(Guid pTenantId)
        {
            // Awaits the repository list first, then maps it element by element into DTOs of the
            // same order.
            return Mapper.Map<List<NS_TblSOMSightOfferedModule>, List<SOMSightOfferedModuleDTO>>(await somsightOfferedRepository.GetAllSOMSightOfferedModuleByTenantIdAsync(pTenantId));
        }

        public async Task InsertSOMSightOfferedModuleAsync(SOMSightOfferedModuleDTO pSOMSightOfferedModuleDTO, int pSOMSightOfferedModuleOrderMax, List<int> pSOMSightPlanId)
        {
            var somSightOfferedModule = Mapper.Map<SOMSightOfferedModuleDTO, NS_TblSOMSightOfferedModule>(pSOMSightOfferedModuleDTO);
            await somsightOfferedRepository.InsertSOMSightOfferedModuleAsync(somSightOfferedModule, pSOMSightOfferedModuleOrderMax, pSOMSightPlanId);
            // Runs only after the repository call has completed, so the insert, together with its
            // order value and plan ids, is part of the commit.
            await unitOfWork.CommitAsync();
        }

        public async Task UpdateSOMSightOfferedModuleNameTextIdentAsync(IEnumerable<SOMSightOfferedModuleDTO> plSOMSightOfferedModule, Guid pTenantId)
        {
            var somSightOfferedModule = Mapper.Map<IEnumerable<SOMSightOfferedModuleDTO>, IEnumerable<NS_TblSOMSightOfferedModule>>(plSOMSightOfferedModule);
            // The whole mapped set and the tenant id go to the repository in one call, so one
            // commit covers every row in the set.
            await somsightOfferedRepository.UpdateSOMSightOfferedModuleNameTextIdentAsync(somSightOfferedModule, pTenantId);
            await unitOfWork.CommitAsync();
        }

        public async Task DeleteSOMSightOfferedModuleByIdAsync(int pIdSOMSightOfferedModule)
        {
            await somsightOfferedRepository.DeleteSOMSightOfferedModuleByIdAsync(pIdSOMSightOfferedModule);
            await unitOfWork.CommitAsync();
        }

        public IEnumerable<SOMSightOfferedModuleDTO> GetOfferedModulesByModule(int IdModule)
        {
            // Synchronous read with no commit; the mapped sequence comes straight from the
            // repository result.
            return Mapper.Map<IEnumerable<NS_TblSOMSightOfferedModule>, IEnumerable<SOMSightOfferedModuleDTO>>(somsightOfferedRepository.GetOfferedModulesByModule(IdModule));
        }

        /// <summary>
        /// Return a string if have an error or empty is not hava any error
        /// </summary>
        /// <param name="data">Object with the tenant id and the list of order</param>
        public async Task<string> UpdateModuleOrderAsync(SortOfferedInformationDTO data)
        {
            // An empty string means success; any exception below turns into its message instead.
            string error = "";
            try
            {
                // The stored order rows decide the path: if the tenant has any, they are
                // rewritten; if it has none, the incoming list is inserted as is.
                IEnumerable<SOMSightOfferedModuleOrderDTO> _moduleOrderList = await somsightOfferedModuleOrderService.GetAllByTenantIdAsync(data.TenantId);
                if (_moduleOrderList != null && _moduleOrderList.Count() > 0)
                {
                    foreach (var item in _moduleOrderList)
                    {
                        // Each stored row takes the order of the incoming entry with the same
                        // `OfferedModuleId`, or 0 if it has none. Example: stored modules 5 and 7
                        // with incoming {5→2, 9→1} give 5 order 2 and 7 order 0.
                        var _order = data.ModuleOrderList.FirstOrDefault(x => x.OfferedModuleId == item.OfferedModuleId);
                        item.Order = _order != null ? _order.Order : 0;
                    }

                    // Saves the rewritten stored rows before any new ones are added, so an
                    // existing module never appears twice.
                    await somsightOfferedModuleOrderService.SaveModuleOrderByTenantIdAsync(data.TenantId, _moduleOrderList);
                    //adiciona al final en caso de que se agregue un nuevo modulo
                    if (data.ModuleOrderList.Any(x => _moduleOrderList.All(d => d.OfferedModuleId != x.OfferedModuleId)))
                    {
                        // Collects the incoming entries that have no stored row, keeping their
                        // requested order and stamping the tenant id. In the example above, only
                        // module 9 is inserted, with order 1.
                        var _finalList = new List<SOMSightOfferedModuleOrderDTO>();
                        foreach (var item in data.ModuleOrderList)
                        {
                            // This is the same per-entry test as the `Any` check above: a count of
                            // zero means the module has no stored row for this tenant.
                            if (_moduleOrderList.Count(d => d.OfferedModuleId == item.OfferedModuleId) == 0)
                            {
                                _finalList.Add(new SOMSightOfferedModuleOrderDTO
                                {
                                    OfferedModuleId = item.OfferedModuleId,
                                    Order = item.Order,
                                    TenantId = data.TenantId
                                });
                            }
                        }

                        await somsightOfferedModuleOrderService.InsertSOMSightOfferedModuleOrderAsync(_finalList);
                    }
                }
                else
                {
                    // With no stored rows, the caller's DTO objects themselves get the tenant id
                    // and are inserted. This means the caller's list is changed in place.
                    _moduleOrderList = data.ModuleOrderList;
                    foreach (var item in _moduleOrderList)
                    {
                        item.TenantId = data.TenantId;
                    }

                    await somsightOfferedModuleOrderService.InsertSOMSightOfferedModuleOrderAsync(_moduleOrderList);
                }

                // A single commit covers both the save and the insert. If an earlier step throws,
                // this line is skipped and only the message is returned.
                await unitOfWork.CommitAsync();
            }
            catch (Exception ex)
            {
                // Only the top-level message is kept; the exception type and the inner exceptions
                // are lost.
                error = ex.Message;
            }

            return error;
        }

        public void EditOfferedModule(IEnumerable<SOMSightOfferedModuleDTO> offeredModules)
        {
            var _offeredModules = Mapper.Map<IEnumerable<SOMSightOfferedModuleDTO>,
                                             IEnumerable<NS_TblSOMSightOfferedModule>>(offeredModules);
            somsightOfferedRepository.EditOfferedModule(_offeredModules);
            // This is the synchronous counterpart of the async write pattern above: an edit
            // through the repository, then a blocking `Commit`.
            unitOfWork.Commit();
        }
    }
}
