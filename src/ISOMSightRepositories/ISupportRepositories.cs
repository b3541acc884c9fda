/*
 * Declares contracts for support tickets and social listening scripts. Tickets can be created,
 * checked for an existing ticket id, and listed per user. Scripts are read per tenant.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOMSightModels;

namespace ISOMSightRepositories
{
    public interface ISupportTicketRepository
    {
        Task CreateSupportTicketAsync(NS_TblSupportTickets pTicket);
        bool ExistTicketId(string pTicketId);
        Task<IEnumerable<NS_TblSupportTickets>> GetTicketsByUserAsync(Guid pUserId);
    }

    public interface ISocialListeningRepository
    {
        Task<IEnumerable<NS_TblScriptsSocialListening>> GetAllScriptsByTenantIdAsync(Guid pTenantId);
    }
}
