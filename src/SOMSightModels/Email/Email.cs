/*
 * Defines an email request and its queued form. Email holds one recipient address, two lists
 * (EmailCC and EmailCCo), subject, body and tenant. NS_TblEmailQueue stores the same message with
 * the copy addresses as single strings, and adds a sender address, an enqueue date, a Sended flag
 * and the account type that IEmailRepository.GetEmailConfiguration also takes.
 */
using System;
using System.Collections.Generic;
using SOMSightModels.Shared;

namespace SOMSightModels.Email
{
    public class Email
    {
        public string EmailTo { get; set; }
        public List<string> EmailCC { get; set; }
        public List<string> EmailCCo { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public Guid TenantId { get; set; }
    }

    public class NS_TblEmailQueue
    {
        public long Id { get; set; }
        public Guid TenantId { get; set; }
        public string ToEmail { get; set; }
        public string FromEmail { get; set; }
        public string SubjectEmail { get; set; }
        public string BodyEmail { get; set; }
        /// <summary>
        /// Single strings here, where Email holds lists, so a list has to be joined into one string
        /// before it is stored.
        /// </summary>
        public string CCOEmail { get; set; }
        public string CCEmail { get; set; }
        public DateTime EnqueueDate { get; set; }
        public bool Sended { get; set; }
        public EmailAccountConfigurationType AccountType { get; set; }
    }
}
