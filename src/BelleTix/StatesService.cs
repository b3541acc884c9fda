/*
 * Keeps the local states table in line with the states read from the CRM, and also offers mapped
 * reads of all states or of the states of one country. SyncronizeCRM reads both lists and inserts
 * CRM states that are missing locally. It renames local states whose name changed and deletes
 * local states that have no CRM id or whose CRM id is gone from the CRM list. It then calls
 * CommitAsync once at the end. Country ids are resolved through the country service from each CRM
 * state's country id.
 */
using AutoMapper;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix;
using Microsoft.Xrm.Sdk;
using SOMSightModels;
using SOMSightModels.CRM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BelleTix
{
    public class StatesService : IStatesService
    {
        #region Injects and Construct        
        private readonly IStatesRepository _statesRepository;
        private readonly ICountryService _countryService;
        private readonly ICRMServices _crmService;
        private readonly IUnitOfWork _unitOfWork;
        public StatesService(IStatesRepository pIStatesRepository, ICountryService pICountryService, ICRMServices pCRMServices, IUnitOfWork pIUnitOfWork)
        {
            _statesRepository = pIStatesRepository;
            _countryService = pICountryService;
            _crmService = pCRMServices;
            _unitOfWork = pIUnitOfWork;
        }
        #endregion
        /// <summary>
        /// Consulta todos los estados
        /// </summary>
        /// <returns></returns>
        public async Task<IEnumerable<StatesDTO>> GetAllStatesAsync()
        {
            return Mapper.Map<IEnumerable<NS_TblStates>, IEnumerable<StatesDTO>>(await _statesRepository.GetAllStatesAsync());
        }

        /// <summary>
        /// Consulta todos los estados, de acuerdo a un identificador de país
        /// </summary>
        /// <returns></returns>
        public async Task<IEnumerable<StatesDTO>> GetStatesByCountryIdAsync(int countryId)
        {
            return Mapper.Map<IEnumerable<NS_TblStates>, IEnumerable<StatesDTO>>(await _statesRepository.GetStatesByCountryIdAsync(countryId));
        }

        public async Task<Guid> GetCRMIdByStateIdAsync(int pStateId)
        {
            return await _statesRepository.GetCRMIdByStateIdAsync(pStateId);
        }

        public async Task SyncronizeCRM()
        {
            IEnumerable<CRMStateDTO> _statesCRM = await _crmService.GetAllCRMStatesAsync();
            IEnumerable<StatesDTO> _estatesDatababase = await GetAllStatesAsync();

            // Matching is by CRM id, and SingleOrDefault throws if two local states share one
            // CRMId.
            foreach (var item in _statesCRM)
            {
                StatesDTO _myStateDTO = _estatesDatababase.SingleOrDefault(d => d.CRMId == item.StateId);
                if (_myStateDTO == null) {
                    // If the country lookup returns null or a country with no Id, the exception is
                    // swallowed, this CRM state is skipped and the loop goes on with the next one.
                    try
                    {
                        await _statesRepository.InsertState(new NS_TblStates()
                        {
                            Name = item.Name,
                            CountryId = _countryService.GetCountryByCountryCRMId(item.CountryId).Id.Value,
                            CRMId = item.StateId
                        });
                    }
                    catch
                    {
                        continue;
                    }
                }else{
                    // Only a name change triggers an update, so a state whose country changed in
                    // the CRM keeps its old CountryId. The country is looked up twice here, and
                    // unlike the insert branch there is no try, so an exception from this branch
                    // propagates.
                    if (_myStateDTO.Name != item.Name && _countryService.GetCountryByCountryCRMId(item.CountryId) != null)
                    {
                        await _statesRepository.UpdateState(new NS_TblStates()
                        {
                            Id = _myStateDTO.Id.Value,
                            Name = item.Name,
                            CountryId = _countryService.GetCountryByCountryCRMId(item.CountryId).Id.Value,
                            CRMId = item.StateId
                        });
                    }
                }
            }

            // Example: local rows with CRMId null, 7 and 9 against CRM ids 7 and 8. The null row
            // and the 9 row are deleted, 7 is kept, and 8 was inserted above. This loop walks the
            // states read at the start of the method, so rows inserted above are not checked here.
            foreach (var _state in _estatesDatababase)
            {
                if (!_state.CRMId.HasValue)
                {
                    await _statesRepository.DeleteState(_state.Id.Value);
                }else if(_statesCRM.SingleOrDefault(d => d.StateId == _state.CRMId.Value) == null)
                {
                    await _statesRepository.DeleteState(_state.Id.Value);
                }
            }

            // Runs once, after every insert, update and delete above has been issued.
            await _unitOfWork.CommitAsync();
        }
    }
}
