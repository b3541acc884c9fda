/*
 * Declares the email store contract. It reads a tenant's account configuration for a given account
 * type, and it queues one outgoing NS_TblEmailQueue row.
 */
using System;
using System.Threading.Tasks;
using SOMSightModels.Email;
using SOMSightModels.Shared;
using SOMSightModels.TenantAccount;

namespace ISOMSightRepositories
{
    public interface IEmailRepository
    {
        Task<NS_TblEmailAccountConfiguration> GetEmailConfiguration(Guid pTenantId, EmailAccountConfigurationType pAccountType);
        Task EnqueueEmailAsync(NS_TblEmailQueue pEmail);
    }
}
