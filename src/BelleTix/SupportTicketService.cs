/*
 * Creates support tickets and lists a user's tickets. A new ticket is stamped with a generated
 * unique code, its creator, the local time and the tenant, then saved and committed. After that
 * the creator is loaded, and an HTML email carrying the encoded company data and message goes to a
 * fixed support address with one copy address. The email is sent after the commit, so a send
 * failure reaches the caller while the ticket stays saved.
 */
using AutoMapper;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix;
using IBelleTix.Users;
using SOMSightModels;
using SOMSightModels.Email;
using SOMSightModels.Shared;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelleTix
{
    public class SupportTicketService : ISupportTicketService
    {
        #region Dependencies
        private readonly ISupportTicketRepository supportTicketRepository;
        private readonly ICodeGenerator codeGenerator;
        protected IUnitOfWork unitOfWork;
        private readonly IEmailService emailService;
        private readonly IUserService userService;

        #endregion

        #region Constructor
        public SupportTicketService(ISupportTicketRepository pSupportTicketRepository,
            IUnitOfWork pUnitOfWork, ICodeGenerator pCodeGenerator, IEmailService pEmailService, IUserService pUserService)
        {
            supportTicketRepository = pSupportTicketRepository;
            unitOfWork = pUnitOfWork;
            codeGenerator = pCodeGenerator;
            emailService = pEmailService;
            userService = pUserService;
        }
        #endregion

        public async Task CreateSupportTicketAsync(NS_TblSupportTicketsDTO pModel, Guid pCreatedById, Guid pTenantId)
        {
            // GetTicketID queries the repository for each candidate code before the ticket is
            // mapped.
            pModel.TickedId = GetTicketID();
            pModel.CreatedById = pCreatedById;
            pModel.CreatedDate = DateTime.Now;
            pModel.TenantId = pTenantId;
            var modeldb = Mapper.Map<NS_TblSupportTicketsDTO, NS_TblSupportTickets>(pModel);
            await supportTicketRepository.CreateSupportTicketAsync(modeldb);
            await unitOfWork.CommitAsync();

            // The user is loaded after the commit and supplies the company name, email, contact
            // and tenant for the notification.
            var user = await userService.GetbyUserIdAsync(pCreatedById);

            var emailcc = new List<string>();
            emailcc.Add("ticket.copy@helpdesk.example");

            // The body is HTML, so every user-supplied value is HTML-encoded before it is
            // inserted.
            await emailService.SendEmailAsync(new Email
            {
                Body = $"The Company <b>{System.Net.WebUtility.HtmlEncode(user.CompanyName)}</b> has created a ticket with the following message:<br/><br/>{System.Net.WebUtility.HtmlEncode(pModel.TicketMessage)} <br/><br/> Company Email: {System.Net.WebUtility.HtmlEncode(user.Email)} <br/> Company contact: {System.Net.WebUtility.HtmlEncode(user.ContactName)}",
                EmailTo = "support@helpdesk.example",
                EmailCC = emailcc,
                Subject = $"Support Ticket - {pModel.TickedId}",
                TenantId = user.TenantId
            }, user.TenantId, EmailAccountConfigurationType.Default);

        }

        /// <summary>
        /// Builds a code from the generator's "TK-" prefix part plus the Base64 form of a new
        /// GUID's 16 bytes. Those 24 characters shrink to at most 22 once the "=" padding and any
        /// "+" are removed, and the whole code is upper-cased. The loop retries until the
        /// repository finds no ticket with that exact upper-cased code.
        /// </summary>
        string GetTicketID()
        {
            Guid objGuid = Guid.NewGuid();
            string base64String = Convert.ToBase64String(objGuid.ToByteArray());
            base64String = base64String.Replace("+", "").Replace("=", "");
            string ticketCode = (codeGenerator.GenerateCode("TK-", 4, 2) + base64String).ToUpper();

            while (supportTicketRepository.ExistTicketId(ticketCode))
            {
                objGuid = Guid.NewGuid();
                base64String = Convert.ToBase64String(objGuid.ToByteArray());
                base64String = base64String.Replace("+", "").Replace("=", "");
                ticketCode = (codeGenerator.GenerateCode("TK-", 4, 2) + base64String).ToUpper();
            }

            return ticketCode;

        }

        public async Task<IEnumerable<NS_TblSupportTicketsDTO>> GetTicketsByUserAsync(Guid pUserId)
        {
            // Returns null rather than an empty list when the repository returns null.
            IEnumerable<NS_TblSupportTicketsDTO> _data = null;
            var data = await supportTicketRepository.GetTicketsByUserAsync(pUserId);
            if (data != null)
                _data = Mapper.Map<IEnumerable<NS_TblSupportTickets>, IEnumerable<NS_TblSupportTicketsDTO>>(data);

            return _data;
        }


    }
}
