/*
 * Reads a tenant's email account settings and stages outgoing emails in the queue table. Reading
 * and queuing are independent; nothing here saves, so a queued email is written only when the
 * shared context is committed.
 */
using System;
using System.Threading.Tasks;
using ISOMSightRepositories;
using Microsoft.EntityFrameworkCore;
using SOMSightModels.Email;
using SOMSightModels.Shared;
using SOMSightModels.TenantAccount;
using SOMSightRepositories.Common;

namespace SOMSightRepositories
{
    public class EmailRepository : Repository<NS_TblEmailQueue>, IEmailRepository
    {
        public EmailRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<NS_TblEmailAccountConfiguration> GetEmailConfiguration(Guid pTenantId, EmailAccountConfigurationType pAccountType)
        {
            // Read-only lookup by tenant and account type; null when the tenant has no such
            // account configured.
            return await Context.Set<NS_TblEmailAccountConfiguration>().AsNoTracking().FirstOrDefaultAsync(x => x.TenantId == pTenantId && x.AccountType == pAccountType);
        }

        public async Task EnqueueEmailAsync(NS_TblEmailQueue pEmail)
        {
            // Only staged; the row is stored by a later commit.
            await Set.AddAsync(pEmail);
        }
    }
}
