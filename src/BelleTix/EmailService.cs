/*
 * Sends tenant email over SMTP with account settings looked up by tenant and account type, and
 * uses an email queue table both as a fallback and as a deferred path. SendDirectEmail builds a
 * MailMessage and an SmtpClient from the stored configuration and sends right away. If anything in
 * that block throws, it writes an unsent NS_TblEmailQueue row instead and commits the unit of
 * work. SendEmailAsync skips SMTP and always writes the queue row. Both methods flatten the CC and
 * BCC lists into comma-separated strings for the queue.
 */
namespace BelleTix
{
    using AutoMapper;
    using ISOMSightRepositories;
    using ISOMSightRepositories.Common;
    using IBelleTix;
    using System.Threading.Tasks;
    using SOMSightModels;
    using SOMSightModels.Shared;
    using System;
    using System.Net.Mail;
    using SOMSightModels.TenantAccount;
    using SOMSightModels.Email;
    using Newtonsoft.Json;
    using System.Net;
    using System.Net.Mime;
    public class EmailService : IEmailService
    {
        private IEmailRepository emailRepository;
        private IUnitOfWork uow;


        public EmailService(IEmailRepository pEmailRepository,
                            IUnitOfWork pUow)
        {
            emailRepository = pEmailRepository;
            uow = pUow;
        }

     

        /// <summary>
        /// The configuration is read before the try block, so a failure there reaches the caller
        /// instead of falling back to the queue.
        /// </summary>
        public async Task SendDirectEmail(SOMSightModels.Email.Email pModel, Guid pTenantId, EmailAccountConfigurationType pAccountType)
        {
            string _CCOEmail = string.Empty;
            string _CCEmail = string.Empty;

          
            MailMessage _mailMessage = new MailMessage();
            System.Net.Mail.SmtpClient _smtpClient = new System.Net.Mail.SmtpClient();
            System.Net.NetworkCredential _networkCredential = new System.Net.NetworkCredential();

            var emailAccountConfig = await emailRepository.GetEmailConfiguration(pTenantId, pAccountType);

          
            try
            {
                _mailMessage.To.Add(new MailAddress(pModel.EmailTo));
                _mailMessage.From = new MailAddress(emailAccountConfig.UserName);
                _mailMessage.Subject = pModel.Subject;
                _mailMessage.Body = pModel.Body;
                _mailMessage.IsBodyHtml = true;
                // BCC addresses from EmailCCo are added to the message and also appended to a
                // running string, so addresses A and B give "A,B," with a trailing comma.
                if (pModel.EmailCCo != null)
                {
                    foreach (string email in pModel.EmailCCo)
                    {
                        _mailMessage.Bcc.Add(new MailAddress(email));
                        _CCOEmail = _CCOEmail + email + ",";
                    }
                }
                if (pModel.EmailCC != null)
                {
                    foreach (string email in pModel.EmailCC)
                    {
                        _mailMessage.CC.Add(new MailAddress(email));
                        _CCEmail = _CCEmail + email + ",";
                    }
                }
                //Credenciales vienen del correo
                _networkCredential.UserName = emailAccountConfig.UserName;
                _networkCredential.Password = emailAccountConfig.Secure;

                // Default credentials are turned off so the server receives the account's user
                // name with its Secure value as the password.
                _smtpClient.UseDefaultCredentials = false;
                _smtpClient.Credentials = _networkCredential;
                _smtpClient.Host = emailAccountConfig.Host;
                _smtpClient.Port = emailAccountConfig.Port;
                _smtpClient.EnableSsl = emailAccountConfig.EnableSSL;
                // SmtpClient.Timeout is in milliseconds, so this allows two minutes before the
                // send fails and the catch block queues the mail.
                _smtpClient.Timeout = 120000;
                await _smtpClient.SendMailAsync(_mailMessage);
            }
            catch (Exception)
            {
                // Any exception in the try block lands here, including a malformed address
                // rejected by MailAddress. The mail is queued with Sended set to false and with
                // whatever CC and BCC strings had been built so far.
                await emailRepository.EnqueueEmailAsync(new NS_TblEmailQueue()
                {
                ToEmail = pModel.EmailTo,
                FromEmail = emailAccountConfig.UserName,
                SubjectEmail = pModel.Subject,
                BodyEmail = pModel.Body,
                CCOEmail = _CCOEmail,
                CCEmail = _CCEmail,
                EnqueueDate = DateTime.UtcNow,
                Sended = false,
                AccountType = pAccountType,
                TenantId = pTenantId
                    });
                    await uow.CommitAsync();
                }
            finally
            {
                // Disposal runs after both a successful send and the queued fallback, which
                // releases the client and the message.
                _smtpClient.Dispose();
                _mailMessage.Dispose();
            }

               

            }

        

        /// <summary>
        /// Encolar el correo para que el background lo mande
        /// </summary>

        public async Task SendEmailAsync(SOMSightModels.Email.Email pModel, Guid pTenantId, EmailAccountConfigurationType pAccountType)
        {
           
            string _CCOEmail = string.Empty;
            string _CCEmail = string.Empty;
            // Here the configuration is only used for the sender address stored in FromEmail.
            var emailAccountConfig = await emailRepository.GetEmailConfiguration(pTenantId, pAccountType);
                if (pModel.EmailCCo != null)
                {
                    foreach (string email in pModel.EmailCCo)
                    {
                        _CCOEmail = _CCOEmail + email + ",";
                    }
                }
                if (pModel.EmailCC != null)
                {
                    foreach (string email in pModel.EmailCC)
                    {
                        _CCEmail = _CCEmail + email + ",";
                    }
                }
                // The tenant written here comes from pModel.TenantId, not from the pTenantId
                // argument used to load the configuration.
                await emailRepository.EnqueueEmailAsync(new NS_TblEmailQueue()
                {

                    ToEmail = pModel.EmailTo,
                    FromEmail = emailAccountConfig.UserName,
                    SubjectEmail = pModel.Subject,
                    BodyEmail = pModel.Body,
                    CCOEmail = _CCOEmail,
                    CCEmail = _CCEmail,
                    EnqueueDate = DateTime.UtcNow,
                    TenantId = pModel.TenantId,
                    Sended = false,
                    AccountType = pAccountType
                });
                // The commit follows the enqueue so that the new queue row is saved with this unit
                // of work.
                await uow.CommitAsync();

         
           
        }


    }

}
