/*
 * Application service that moves CRM queue records between the NS_TblCRMQueue entity and
 * CRMQueueDTO using AutoMapper's static Mapper, and hands storage to the CRM queue repository. The
 * insert and state-update methods call the repository first and then commit the shared unit of
 * work, while the read method only maps.
 */
using AutoMapper;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOMSightModels;

namespace BelleTix
{
    public class CRMSynchronizeService : ICRMSynchronizeService
    {
        private readonly ICRMQueueRepository _CRMQueueRepository;
        private readonly IUnitOfWork unitOfWork;
        public CRMSynchronizeService(ICRMQueueRepository pCRMQueueRepository,
                                     IUnitOfWork pUnitOfWork)
        {
            _CRMQueueRepository = pCRMQueueRepository;
            this.unitOfWork = pUnitOfWork;
        }


        public async Task<IEnumerable<CRMQueueDTO>> GetAllCRMQueueAsync()
        {
            // The static Mapper needs a configured map from NS_TblCRMQueue to CRMQueueDTO before
            // this call runs.
            return Mapper.Map<IEnumerable<NS_TblCRMQueue>, IEnumerable<CRMQueueDTO>>(await _CRMQueueRepository.GetAllCRMQueueAsync());
        }

        public async Task InsertCRMQueueAsync(CRMQueueDTO pCRMQueueDTO)
        {

            await _CRMQueueRepository.InsertCRMQueueAsync(Mapper.Map<CRMQueueDTO, NS_TblCRMQueue>(pCRMQueueDTO));


            // The commit comes after the repository call so that the inserted row is saved as part
            // of this unit of work.
            await this.unitOfWork.CommitAsync();
        }

     
        
        public async Task updateStateCRMQueueAsync(long pCRMQueueId)
        {
            await _CRMQueueRepository.updateStateCRMQueueAsync(pCRMQueueId);
            // The state change is committed only after the repository call finishes, in the same
            // order that the insert uses.
            await this.unitOfWork.CommitAsync();

        }
    }
}
