/*
 * Manages each tenant's default submodule per module, mapping between NS_tblModuleDefaultSubModule
 * rows and DTOs through AutoMapper's static Mapper. The reads and the update pass straight to the
 * repository. The seeding method derives one default per module from the full submodule list
 * returned by the submodule service.
 */
using ISOMSightRepositories;
using IBelleTix;
using SOMSightModels;

using System.Runtime.CompilerServices;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IBelleTix
{
    public class ModuleDefaulSubModuleService : IModuleDefaulSubModuleService
    {
        private readonly IModuleDefaulSubModuleRepository moduleDefaulSubModuleRepository;
        private readonly ISubModuleService subModuleService;

        public ModuleDefaulSubModuleService(IModuleDefaulSubModuleRepository pModuleDefaulSubModuleRepository, ISubModuleService pSubModuleService)
        {
            moduleDefaulSubModuleRepository = pModuleDefaulSubModuleRepository;
            subModuleService = pSubModuleService;
        }

        public async Task<IEnumerable<ModuleDefaultSubModuleDTO>> GetAllByTenantIdAsync(Guid pTenantId)
        {
            var _data = await moduleDefaulSubModuleRepository.GetAllByTenantIdAsync(pTenantId);
            return Mapper.Map<IEnumerable<NS_tblModuleDefaultSubModule>, IEnumerable<ModuleDefaultSubModuleDTO>>(_data);
        }

        /// <summary>
        /// Returns the single tenant/module row, mapped to a DTO.
        /// </summary>
        public async Task<ModuleDefaultSubModuleDTO> GetByModuleIdAndTenantIdAsync(int pModuleId, Guid pTenantId)
        {
            var _data = await moduleDefaulSubModuleRepository.GetByModuleIdAndTenantIdAsync(pModuleId, pTenantId);

            return Mapper.Map<NS_tblModuleDefaultSubModule, ModuleDefaultSubModuleDTO>(_data);
        }

        /// <summary>
        /// Seeds defaults for a tenant: the first submodule seen for each ModuleId becomes its
        /// default. For example, submodules (module 1, sub 4), (1, 7) and (2, 9) give module 1 → 4
        /// and module 2 → 9. The synchronous work runs inside Task.Run.
        /// </summary>
        public async Task<IEnumerable<ModuleDefaultSubModuleDTO>> AddAllModuleDefaultSubModuleByTenantIdAsync(Guid pTenantId)
        {
            return await Task.Run(() => 
            {
                List<ModuleDefaultSubModuleDTO> lst = new List<ModuleDefaultSubModuleDTO>();

                foreach (var item in subModuleService.GetAll())
                {
                    // Exists is a linear scan of the list built so far, so the first submodule for
                    // a module wins and later ones are skipped.
                    if(!lst.Exists(x => x.ModuleId == item.ModuleId))
                    {
                        lst.Add(new ModuleDefaultSubModuleDTO { TenantId = pTenantId, ModuleId = item.ModuleId, DefaultSubModuleId = item.SubModuleId });
                    }
                }

                // The rows are handed to the repository in the same order as the returned DTO
                // list.
                moduleDefaulSubModuleRepository.AddRange(Mapper.Map<IEnumerable<ModuleDefaultSubModuleDTO>, IEnumerable<NS_tblModuleDefaultSubModule>>(lst));

                return lst;
            });
        }

        /// <summary>
        /// Passes the tenant, module and new default straight to the repository.
        /// </summary>
        public async Task UpdateDefaultSubModuleIdAsync(int pModuleId, int pDefaultSubModuleId, Guid TenantId)
        {
            await moduleDefaulSubModuleRepository.UpdateDefaultSubModuleIdAsync(pModuleId, pDefaultSubModuleId, TenantId);
        }
    }
}
