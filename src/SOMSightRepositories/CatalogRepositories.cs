/*
 * Small repositories over the shared SOMSightContext for translation classifications, the CRM
 * queue and temporary users. Reads are untracked, while inserts and the queue state change are
 * only staged and take effect at a later SaveChanges on the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ISOMSightRepositories;
using Microsoft.EntityFrameworkCore;
using SOMSightModels;
using SOMSightModels.Users;
using SOMSightRepositories.Common;
using SOMSightRepositories.Utils;

namespace SOMSightRepositories
{
    public class TranslationClassificationRepository : Repository<NS_TblTranslationClassification>, ITranslationClassificationRepository
    {
        public TranslationClassificationRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<IEnumerable<NS_TblTranslationClassification>> GetAllActiveClassifications()
        {
            // Only active classifications, sorted by name.
            return await Set.AsNoTracking().Where(x => x.IsActive).OrderBy(x => x.Classification).ToListAsync();
        }

        public async Task<IEnumerable<NS_TblTranslationClassification>> GetAllClassificationsAsync(Expression<Func<NS_TblTranslationClassification, bool>> pFilter, int pPageNumber, int pPageSize)
        {
            // The caller's filter runs in the database, and sorting before Page keeps pages
            // stable.
            return await Set.AsNoTracking().Where(pFilter).OrderBy(x => x.Classification).Page(pPageNumber, pPageSize).ToListAsync();
        }

        public async Task<int> GetAllNumberOfItemsAsync(Expression<Func<NS_TblTranslationClassification, bool>> pFilter)
        {
            // Use the same filter as the page query so the total matches.
            return await Set.CountAsync(pFilter);
        }

        public async Task<NS_TblTranslationClassification> GetTranslationClassificationById(int pId)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.Id == pId);
        }

        public async Task InsertTranslationClassification(NS_TblTranslationClassification pClassification)
        {
            await Set.AddAsync(pClassification);
        }

        public Task UpdateTranslationClassification(NS_TblTranslationClassification pClassification)
        {
            UpdateValues(pClassification, pClassification.Id);
            return Task.CompletedTask;
        }
    }

    public class CRMQueueRepository : Repository<NS_TblCRMQueue>, ICRMQueueRepository
    {
        public CRMQueueRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<IEnumerable<NS_TblCRMQueue>> GetAllCRMQueueAsync()
        {
            // A false State marks an item still waiting; these come oldest first by EnqueueDate.
            return await Set.AsNoTracking().Where(x => !x.State).OrderBy(x => x.EnqueueDate).ToListAsync();
        }

        public async Task InsertCRMQueueAsync(NS_TblCRMQueue pItem)
        {
            await Set.AddAsync(pItem);
        }

        public async Task updateStateCRMQueueAsync(long pId)
        {
            // An unknown id is ignored. Otherwise State becomes true, which drops the item from
            // GetAllCRMQueueAsync once saved.
            var _item = await Set.FindAsync(pId);
            if (_item != null)
            {
                _item.State = true;
            }
        }
    }

    public class TempUsersRepository : Repository<NS_TblUsersTemp>, ITempUsersRepository
    {
        public TempUsersRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public void CreateUser(NS_TblUsersTemp pUser)
        {
            // Staged only; a later SaveChanges writes the user.
            Set.Add(pUser);
        }
    }
}
