/*
 * Tests EmailService against a tenant's email account configuration saved in the database.
 * SendEmailAsync is expected only to write a queue row built from the email and that account.
 * SendDirectEmail sends through SMTP to a local netDumbster server and, once the server is
 * stopped, queues the email instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelleTix;
using netDumbster.smtp;
using SOMSightModels.Email;
using SOMSightModels.Shared;
using SOMSightModels.TenantAccount;
using SOMSightRepositories;
using SOMSightRepositories.Common;
using Xunit;

namespace SOMSight.Tests
{
    public class EmailTests
    {
        private readonly SOMSightContext context = TestDb.NewContext();

        private Guid AddAccount(int pPort)
        {
            var _tenantId = Guid.NewGuid();
            context.EmailAccountConfigurations.Add(new NS_TblEmailAccountConfiguration { TenantId = _tenantId, AccountType = EmailAccountConfigurationType.AppFakeSender, Host = "127.0.0.1", Port = pPort, UserName = "sender@example.com", Secure = "secret" });
            context.SaveChanges();
            return _tenantId;
        }

        private static Email NewEmail(Guid pTenantId)
        {
            return new Email { EmailTo = "to@example.com", Subject = "Hello", Body = "<b>Body</b>", EmailCC = new List<string> { "cc@example.com" }, TenantId = pTenantId };
        }

        [Fact]
        public async Task SendEmailAsyncQueuesTheEmailWithTheTenantAccount()
        {
            var _tenantId = AddAccount(25);
            await new EmailService(new EmailRepository(context), new UnitOfWork(context)).SendEmailAsync(NewEmail(_tenantId), _tenantId, EmailAccountConfigurationType.AppFakeSender);

            // The sender comes from the account's UserName and each CC address is followed by a
            // comma, so one address gives a trailing comma; the row is not marked as sent.
            var _queued = context.EmailQueue.Single(x => x.TenantId == _tenantId);
            Assert.Equal("sender@example.com", _queued.FromEmail);
            Assert.Equal("cc@example.com,", _queued.CCEmail);
            Assert.False(_queued.Sended);
        }

        [Fact]
        public async Task SendDirectEmailSendsThroughSmtpOrQueuesWhenSendingFails()
        {
            var _server = SimpleSmtpServer.Start();
            try
            {
                // The port is read from the server's configuration so direct sends reach it.
                var _tenantId = AddAccount(_server.Configuration.Port);
                var _service = new EmailService(new EmailRepository(context), new UnitOfWork(context));
                await _service.SendDirectEmail(NewEmail(_tenantId), _tenantId, EmailAccountConfigurationType.AppFakeSender);
                Assert.Equal("Hello", _server.ReceivedEmail.Single().Subject);
                Assert.Empty(context.EmailQueue.Where(x => x.TenantId == _tenantId));

                // With the server stopped the send fails, and the email is expected in the queue
                // instead.
                _server.Stop();
                await _service.SendDirectEmail(NewEmail(_tenantId), _tenantId, EmailAccountConfigurationType.AppFakeSender);
                Assert.Equal("to@example.com", context.EmailQueue.Single(x => x.TenantId == _tenantId).ToEmail);
            }
            finally
            {
                _server.Stop();
            }
        }
    }
}
