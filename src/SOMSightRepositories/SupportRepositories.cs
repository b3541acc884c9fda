/*
 * Stores support tickets, checks whether a ticket id is already used and lists a user's tickets,
 * and reads a tenant's social-listening scripts. Adding a ticket only stages it; it is written
 * when the shared context is committed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ISOMSightRepositories;
using Microsoft.EntityFrameworkCore;
using SOMSightModels;
using SOMSightRepositories.Common;

namespace SOMSightRepositories
{
    public class SupportTicketRepository : Repository<NS_TblSupportTickets>, ISupportTicketRepository
    {
        public SupportTicketRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task CreateSupportTicketAsync(NS_TblSupportTickets pTicket)
        {
            // Only staged; written on the next commit.
            await Set.AddAsync(pTicket);
        }

        public bool ExistTicketId(string pTicketId)
        {
            // Runs an existence query against stored tickets only, so a ticket staged but not yet
            // committed is not seen.
            return Set.Any(x => x.TickedId == pTicketId);
        }

        public async Task<IEnumerable<NS_TblSupportTickets>> GetTicketsByUserAsync(Guid pUserId)
        {
            // Newest tickets first.
            return await Set.AsNoTracking().Where(x => x.CreatedById == pUserId).OrderByDescending(x => x.CreatedDate).ToListAsync();
        }
    }

    public class SocialListeningRepository : Repository<NS_TblScriptsSocialListening>, ISocialListeningRepository
    {
        public SocialListeningRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<IEnumerable<NS_TblScriptsSocialListening>> GetAllScriptsByTenantIdAsync(Guid pTenantId)
        {
            // Read-only, ordered by Id.
            return await Set.AsNoTracking().Where(x => x.TenantId == pTenantId).OrderBy(x => x.Id).ToListAsync();
        }
    }
}
