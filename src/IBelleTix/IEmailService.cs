/*
 * Contract for sending an e-mail model for a tenant through a chosen account configuration type.
 * Both methods take the same three arguments.
 */
using System;
using System.Threading.Tasks;
using SOMSightModels.Shared;

namespace IBelleTix
{
    public interface IEmailService
    {
        Task SendDirectEmail(SOMSightModels.Email.Email pModel, Guid pTenantId, EmailAccountConfigurationType pAccountType);
        Task SendEmailAsync(SOMSightModels.Email.Email pModel, Guid pTenantId, EmailAccountConfigurationType pAccountType);
    }
}
