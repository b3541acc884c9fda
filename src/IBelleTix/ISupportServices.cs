/*
 * Contracts for code generation, support tickets and social listening.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOMSightModels;
using SOMSightModels.Users;

namespace IBelleTix
{
    public interface ICodeGenerator
    {
        /// <summary>
        /// CodeGenerator implements this: the prefix, then pLetters capital letters, then pDigits
        /// digits.
        /// </summary>
        string GenerateCode(string pPrefix, int pLetters, int pDigits);
    }

    public interface ISupportTicketService
    {
        /// <summary>
        /// Records the creator and the tenant along with the ticket data.
        /// </summary>
        Task CreateSupportTicketAsync(NS_TblSupportTicketsDTO pModel, Guid pCreatedById, Guid pTenantId);
        Task<IEnumerable<NS_TblSupportTicketsDTO>> GetTicketsByUserAsync(Guid pUserId);
    }

    public interface ISocialListeningService
    {
        Task GenerateInfoSocialListening(UserRegisterDTO userInfo);
        Task CallScriptWebService(UserRegisterDTO user, ScriptsSocialListeningDTO script);
    }
}
