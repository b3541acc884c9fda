/*
 * Reads submodules from the repository and maps them to DTOs. `Get` and `GetAll` are synchronous.
 * Each async helper runs `GetAll` inside `Task.Run` and filters the full submodule list in memory:
 * it flags modules that have submodules, tests one module, or lists one module's submodules.
 */
using System;
using System.Collections.Generic;
using IBelleTix;
using System.Threading.Tasks;
using System.Linq;
using AutoMapper;

using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using SOMSightModels;

namespace BelleTix
{
    public class SubModuleService : ISubModuleService
    {
        private readonly ISubModuleRepository subModuleRepository;
        protected IUnitOfWork unitOfWork;

        public SubModuleService(ISubModuleRepository pSubModuleRepository, IUnitOfWork pUnitOfWork)
        {
            subModuleRepository = pSubModuleRepository;
            unitOfWork = pUnitOfWork;
        }

        public void Add(SubModuleDTO entity)
        {
            throw new NotImplementedException();
        }

        public void AddRange(IEnumerable<SubModuleDTO> entities)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<SubModuleDTO> Find(System.Linq.Expressions.Expression<Func<SubModuleDTO, bool>> predicate)
        {
            throw new NotImplementedException();
        }

        public SubModuleDTO Get(int id)
        {
            // Maps a single repository row to its DTO.
            return Mapper.Map<NS_tblSubModule, SubModuleDTO>(subModuleRepository.Get(id));
        }

        public IEnumerable<SubModuleDTO> GetAll()
        {
            // Maps every submodule row. The async helpers below build on this call.
            return Mapper.Map<IEnumerable<NS_tblSubModule>, IEnumerable<SubModuleDTO>>(subModuleRepository.GetAll());
        }

        public void Remove(SubModuleDTO entity)
        {
            throw new NotImplementedException();
        }

        public void RemoveRange(IEnumerable<SubModuleDTO> entities)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns all submodules by a list of modules in an asynchronous manner.
        /// </summary>
        /// <param name="pModules">List of modules to lloking submodules</param>
        public async Task<List<ModuleDTO>> GetAllSubmodulesAsync(IEnumerable<ModuleDTO> pModules)
        {
            return await Task.Run(() =>
            {
                // Loads all submodules once and reuses them for every module, instead of running
                // one query per module.
                var lsubmodules = GetAll().ToList();
                foreach (var item in pModules)
                {
                    // Sets the flag on the caller's `ModuleDTO` objects in place. A module counts
                    // as having submodules when any submodule's `ModuleId` equals its `Id`.
                    item.HasSubmodules = lsubmodules.Exists(x => x.ModuleId == item.Id);
                }

                // Returns the same module objects, now flagged, as a new list.
                return pModules.ToList();
            });
        }

        /// <summary>
        /// Returns <greater cref="true"/> if the module has submodules otherwise it returns <greater cref="false"/>
        /// </summary>
        /// <param name="pModuleId">Module identifier</param>
        public async Task<bool> ExistSubmodulesAsync(int pModuleId)
        {
            return await Task.Run(() =>
            {
                var lsubmodules = GetAll().ToList();

                // True as soon as one submodule carries this module id; false for an unknown id or
                // when there are no submodules.
                return lsubmodules.Exists(x => x.ModuleId == pModuleId);
            });
        }

        /// <summary>
        /// Get the submodules of a module ordered by identifier asynchronous
        /// </summary>
        public async Task<List<SubModuleDTO>> GetSubmodulesByModuleIdAsync(int pModuleId)
        {
            return await Task.Run(() =>
            {
                // Keeps only this module's submodules, in ascending `SubModuleId` order; an
                // unknown id gives an empty list.
                return GetAll().Where(x => x.ModuleId == pModuleId).OrderBy(x => x.SubModuleId).ToList();
            });
        }
    }
}
