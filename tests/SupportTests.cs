/*
 * Tests support tickets and social-listening calls. The ticket test checks that a ticket gets a
 * generated id of a fixed shape, is stored for the user, and is queued as an email. That email's
 * body HTML-encodes the company name and the message. The social-listening test points the
 * tenant's configured scripts at a local HttpListener and records which paths the service
 * requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BelleTix;
using BelleTix.Utils;
using SOMSightModels;
using SOMSightModels.Shared;
using SOMSightModels.TenantAccount;
using SOMSightModels.Users;
using SOMSightRepositories;
using SOMSightRepositories.Common;
using Xunit;

namespace SOMSight.Tests
{
    public class SupportTests
    {
        private readonly SOMSightContext context = TestDb.NewContext();
        private readonly Guid tenantId = Guid.NewGuid();

        [Fact]
        public async Task TicketGetsAUniqueIdIsStoredAndMailedToSupportWithTheCompanyEncoded()
        {
            // The company name holds &, < and >, so encoding in the mail body can be checked.
            var _user = TestDb.NewUser(context, tenantId, "A&B <Co>");
            // A default email account configuration is seeded for the tenant before the ticket is
            // sent.
            context.Add(new NS_TblEmailAccountConfiguration { TenantId = tenantId, AccountType = EmailAccountConfigurationType.Default, UserName = "somsight@example.com" });
            context.SaveChanges();
            var _unitOfWork = new UnitOfWork(context);
            var _service = new SupportTicketService(new SupportTicketRepository(context), _unitOfWork, new CodeGenerator(), new EmailService(new EmailRepository(context), _unitOfWork), TestDb.Users(context));
            await _service.CreateSupportTicketAsync(new NS_TblSupportTicketsDTO { TicketMessage = "Help <now>" }, _user.Id, tenantId);

            var _ticket = (await _service.GetTicketsByUserAsync(_user.Id)).Single();
            // The id is "TK-", four capitals, two digits, then one or more capitals, digits or
            // slashes.
            Assert.Matches("^TK-[A-Z]{4}[0-9]{2}[A-Z0-9/]+$", _ticket.TickedId);
            var _mail = context.EmailQueue.Single(x => x.TenantId == tenantId);
            // Recipients and subject are set by the service, not taken from seeded data; the CC
            // value keeps a trailing comma after its address.
            Assert.Equal(new[] { "support@helpdesk.example", "ticket.copy@helpdesk.example,", "Support Ticket - " + _ticket.TickedId }, new[] { _mail.ToEmail, _mail.CCEmail, _mail.SubjectEmail });
            Assert.Contains("<b>A&amp;B &lt;Co&gt;</b>", _mail.BodyEmail);
            Assert.Contains("Help &lt;now&gt;", _mail.BodyEmail);
        }

        [Fact]
        public async Task SocialListeningCallsTheScriptOfEachFilledFieldOfTheUser()
        {
            // Binding to port 0 makes the system pick a free port; it is read and released so the
            // HttpListener can take it.
            var _port = new TcpListener(IPAddress.Loopback, 0);
            _port.Start();
            string _host = "http://127.0.0.1:" + ((IPEndPoint)_port.LocalEndpoint).Port + "/";
            _port.Stop();
            var _listener = new HttpListener();
            _listener.Prefixes.Add(_host);
            _listener.Start();
            try
            {
                // One script per social field, all pointing at the local host. The URL template
                // joins folder and script name, and each script name has a placeholder for the
                // user id.
                context.AddRange(new[] { "Linkedin", "Facebook", "Twitter" }.Select(x => new NS_TblScriptsSocialListening { TenantId = tenantId, FieldName = x, HostWebService = _host, UrlWebService = "{0}/{1}", FolderScript = "scripts", ScriptName = x + "_{0}.py" }));
                context.SaveChanges();
                // Only Linkedin and Twitter are filled, so no Facebook call is expected.
                var _user = new UserRegisterDTO { UserId = Guid.NewGuid(), TenantId = tenantId, Linkedin = "in/ana", Twitter = "@ana" };
                // Left unawaited so the test can answer each request while the service is still
                // running.
                var _generated = new SocialListeningService(new SocialListeningRepository(context)).GenerateInfoSocialListening(_user);

                // The service waits for each call in turn: answer them as they come, then give a third one time to arrive.
                var _paths = new List<string>();
                var _next = _listener.GetContextAsync();
                // Allows up to 10 seconds for each of the first two calls, then 500 ms for an
                // unexpected third before stopping.
                while (await Task.WhenAny(_next, Task.Delay(_paths.Count < 2 ? 10000 : 500)) == _next)
                {
                    var _call = await _next;
                    _paths.Add(_call.Request.Url.AbsolutePath);
                    // Closing the response completes the service's pending call so it can send the
                    // next one.
                    _call.Response.Close();
                    _next = _listener.GetContextAsync();
                }

                await _generated;
                // Each path is the script folder plus the script name, with the user id in place
                // of the placeholder.
                Assert.Equal(new[] { "Linkedin", "Twitter" }.Select(x => "/scripts/" + x + "_" + _user.UserId + ".py"), _paths.OrderBy(x => x));
            }
            finally
            {
                _listener.Close();
            }
        }
    }
}
