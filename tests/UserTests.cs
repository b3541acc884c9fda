/*
 * Tests UserService over one context per test instance, covering registration, e-mail and password
 * tokens, sign-in, reading, listing and grouping users, updates and removal, plan status checks
 * against PayPal billing agreements, and synchronising users with CRM leads. The constructor seeds
 * a fresh tenant with a device range, a country, a default campaign and three roles, then builds
 * the service through TestDb on the same user manager and authentication manager the tests
 * inspect. The country and every campaign also exist as CRM entities. The helpers save at once, so
 * the entities they return carry database ids.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BelleTix;
using BelleTix.Users;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.EntityFrameworkCore;
using Microsoft.Owin.Security;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Microsoft.Xrm.Tooling.Connector;
using PayPal.Api;
using SOMSightModels;
using SOMSightModels.Payment;
using SOMSightModels.Tenant;
using SOMSightModels.Users;
using SOMSightRepositories;
using Xunit;

namespace SOMSight.Tests
{
    /// <summary>
    /// UserService joined as the library does, on the Identity, CRM and PayPal stand-ins. The CRM synchronisation
    /// touches every user named by e-mail, and the users carry CRM campaigns and countries: these run in the CRM collection.
    /// </summary>
    [Collection("CRM")]
    public class UserTests : IIdentityMessageService
    {
        /// <summary>
        /// Long enough for the password rule that rejects "secret" in the registration test.
        /// </summary>
        private const string Password = "Secret123";
        private readonly SOMSightContext context = TestDb.NewContext();
        /// <summary>
        /// Used directly to create the CRM campaign and country entities the seed data points at,
        /// and to read leads back after synchronisation.
        /// </summary>
        private readonly IOrganizationService org = new CrmServiceClient("").OrganizationWebProxyClient;
        /// <summary>
        /// A new tenant per test, so queries filtered by tenant see only this test's users, plans
        /// and campaigns.
        /// </summary>
        private readonly Guid tenantId = Guid.NewGuid();
        private readonly AuthenticationManager authentication = new AuthenticationManager();
        private readonly List<IdentityMessage> mails = new List<IdentityMessage>();
        private readonly ApplicationUserManager userManager;
        private readonly UserService service;
        private readonly NS_TblCampaign defaultCampaign;
        private readonly NS_TblCountry country;
        private readonly int rangeId;

        public UserTests()
        {
            var _range = new NS_TblDevicesByRange { TenantId = tenantId, MinDevices = 1, MaxDevices = 10 };
            // CountryCode holds the Id of the CRM new_country entity, and a synchronised lead's
            // new_country reference is compared against it.
            country = new NS_TblCountry { CountryName = "Chile", CountryCode = org.Create(new Entity("new_country") { ["new_name"] = "Chile" }) };
            // These are added without saving. The SaveChanges inside Campaign(true) stores them,
            // and rangeId is read only after that call so the range has its database Id.
            context.AddRange(new NS_TblTenant { Id = tenantId, Name = "Tenant " + tenantId }, _range, country);
            defaultCampaign = Campaign(true);
            rangeId = _range.Id;
            var _roles = new ApplicationRoleManager(new RoleStore<Role, Guid, UserRole>(context));
            foreach (var _role in new[] { "Administrator", "Consultant", "Consultant Advanced" })
            {
                // Wait blocks here because a constructor cannot await. These are the role names
                // that Register and the sign-in tests pass.
                _roles.CreateAsync(new Role { Id = Guid.NewGuid(), Name = _role }).Wait();
            }

            userManager = TestDb.UserManager(context);
            // Set before the service is built on this manager, so SendEmailAsync ends in SendAsync
            // below and the message is recorded in mails.
            userManager.EmailService = this;
            service = TestDb.Users(context, userManager, authentication);
        }

        /// <summary>
        /// Records the message instead of sending it.
        /// </summary>
        Task IIdentityMessageService.SendAsync(IdentityMessage pMessage)
        {
            mails.Add(pMessage);
            return Task.CompletedTask;
        }

        private NS_TblCampaign Campaign(bool pDefault, NS_TblSOMSightPlan pPlan = null)
        {
            // Each campaign gets its own CRM campaign entity and a creator user. The creator is an
            // administrative user of the tenant with a GUID user name, no e-mail and no
            // CampaignId.
            var _campaign = new NS_TblCampaign
            {
                Name = "Users", CampaingGuid = Guid.NewGuid(), TenantId = tenantId, IsDefaultCampaign = pDefault, DefaultPlanType = pPlan,
                CRMCampaignId = org.Create(new Entity("campaign") { ["name"] = "Users" }),
                CreatedBy = new User { Id = Guid.NewGuid(), UserName = Guid.NewGuid().ToString(), TenantId = tenantId, IsAdministrativeUser = true }
            };
            context.Add(_campaign);
            context.SaveChanges();
            return _campaign;
        }

        private NS_TblRangePriceByPlan Price(string pPlanName, bool pFree = false, bool pDefault = false)
        {
            // Makes a new plan on each call, with one monthly price in the seeded range. pFree and
            // pDefault set the plan's flags.
            var _price = new NS_TblRangePriceByPlan { SOMSightPlan = new NS_TblSOMSightPlan { TenantId = tenantId, PlanName = pPlanName, IsFree = pFree, IsDefault = pDefault }, RangeId = rangeId, PaymentTimeCycle = PaymentTimeCycle.Monthly, Value = "10" };
            context.Add(_price);
            context.SaveChanges();
            return _price;
        }

        private async Task<UserDTO> Register(string pRole = null, bool pConfirmed = true, Guid pCampaign = default(Guid), string pCompany = "Acme")
        {
            // NroDevices 5 lies inside the seeded range of 1 to 10, and a default CampaignGuid
            // matches none of the campaigns made here.
            var _model = new UserDTO { Email = Guid.NewGuid().ToString("N") + "@example.com", FirstName = "Ana", LastName = "Diaz", CompanyName = pCompany, NroDevices = 5, TenantId = tenantId, CountryId = country.Id, EmailConfirmed = pConfirmed, UserRoleId = pRole, CampaignGuid = pCampaign };
            var _result = await service.Register(_model, Password, false);
            Assert.True(_result.RegisterResult.Succeeded);
            _model.Id = _result.UserId;
            // Register is expected to use the e-mail as user name. After a CRM synchronisation
            // UserName becomes the lead's GUID, which is why later tests read it back through
            // Stored.
            _model.UserName = _model.Email;
            return _model;
        }

        private User Stored(Guid pUserId)
        {
            // AsNoTracking reads the saved row rather than the entity the context tracks, so
            // unsaved changes made through the user manager do not show here.
            return context.Users.AsNoTracking().Single(x => x.Id == pUserId);
        }

        private NS_TblUserPlan UserPlan(Guid pUserId, NS_TblRangePriceByPlan pPrice = null, NS_TblPromoCodes pCode = null, string pAgreement = null)
        {
            // Without a price the plan has no PayPal plan, as with a promotional code. The plan
            // starts Active and is saved at once.
            var _plan = new NS_TblUserPlan { UserId = pUserId, Plan = pPrice == null ? null : new NS_TblPaypalPlan { RangePriceByPlan = pPrice }, PromotionalCode = pCode, BillingAgreementId = pAgreement, Status = SOMSightPlanStatus.Active };
            context.Add(_plan);
            context.SaveChanges();
            return _plan;
        }

        private NS_TblPromoCodes Code(int pDays)
        {
            // The code is not added to the context here; it is saved through UserPlan or added by
            // the caller. A negative pDays gives an already expired code, and its plan is a new
            // plan named Promo.
            return new NS_TblPromoCodes { TenantId = tenantId, Code = Guid.NewGuid().ToString("N"), Plan = Price("Promo").SOMSightPlan, Status = true, EndPromoCodeDate = DateTime.UtcNow.AddDays(pDays) };
        }

        [Fact]
        public async Task RegisterTakesTheCampaignAndItsFirstPriceChecksPasswordAndEmailAndAddsTheRole()
        {
            var _price = Price("Pro");
            var _campaign = Campaign(false, _price.SOMSightPlan);
            var _user = Stored((await Register("Consultant", pCampaign: _campaign.CampaingGuid)).Id);
            // A role makes the user administrative, and the campaign's plan gives
            // FirstRangePriceByPlanId its only price. The first and last names become ContactName
            // and ContactLastName.
            Assert.Equal(new object[] { _campaign.Id, _price.Id, true, "Ana", "Diaz" }, new object[] { _user.CampaignId, _user.FirstRangePriceByPlanId, _user.IsAdministrativeUser, _user.ContactName, _user.ContactLastName });
            Assert.Equal(new[] { "Consultant" }, userManager.GetRoles(_user.Id));

            // An unknown campaign GUID falls back to the tenant's default campaign, which has no
            // plan, so there is no first price. With no role, the user is a client who is not
            // administrative.
            var _client = Stored((await Register(pCampaign: Guid.NewGuid())).Id);
            Assert.Equal(new object[] { defaultCampaign.Id, null, false }, new object[] { _client.CampaignId, _client.FirstRangePriceByPlanId, _client.IsAdministrativeUser });
            Assert.Empty(userManager.GetRoles(_client.Id));

            // Each failure yields exactly one error: first for the six-letter password, then for
            // the first user's e-mail used again.
            var _weak = await service.Register(new UserDTO { Email = Guid.NewGuid().ToString("N") + "@example.com", TenantId = tenantId }, "secret", false);
            Assert.Contains("at least 8 characters", _weak.RegisterResult.Errors.Single());
            var _repeated = await service.Register(new UserDTO { Email = _user.Email, TenantId = tenantId }, Password, false);
            Assert.Contains("is already taken", _repeated.RegisterResult.Errors.Single());
        }

        [Fact]
        public async Task EmailIsConfirmedAndPasswordResetWithTheirTokens()
        {
            var _user = await Register(pConfirmed: false);
            Assert.False(await service.IsEmailConfirmedAsync(_user.Id));
            // Tokens are bound to their purpose: a password reset token does not confirm the
            // e-mail.
            Assert.False(service.ConfirmEmail(_user.Id, await service.GeneratePasswordResetTokenAsync(_user.Id)).Succeeded);
            Assert.True(service.ConfirmEmail(_user.Id, await service.GenerateEmailConfirmationTokenAsync(_user.Id)).Succeeded);
            Assert.True(await service.IsEmailConfirmedAsync(_user.Id));
            // Confirming again with a fresh token still succeeds after the e-mail is already
            // confirmed.
            Assert.True((await service.ConfirmEmailAsync(_user.Id, await service.GenerateEmailConfirmationTokenAsync(_user.Id))).Succeeded);

            (await userManager.FindByIdAsync(_user.Id)).ChangePassword = true;
            // The flag is set only on the entity the manager tracks, and a successful reset leaves
            // it false in the stored row.
            Assert.True((await service.ResetPasswordAsync(_user.Id, await service.GeneratePasswordResetTokenAsync(_user.Id), "Newpass123")).Succeeded);
            Assert.False(Stored(_user.Id).ChangePassword);
            Assert.Equal(CustomSignInStatusEnum.Success, await service.SingInAsync(_user.Email, "Newpass123", false));
        }

        [Fact]
        public async Task SignInChecksUserEmailPasswordAndPasswordChangeThenSignsOut()
        {
            var _unconfirmed = await Register(pConfirmed: false);
            var _user = await Register();
            // An unknown e-mail and a wrong password both give Failure, while an unconfirmed user
            // with the right password gives IsNotVerified. None of them sets a principal.
            Assert.Equal(CustomSignInStatusEnum.Failure, await service.SingInAsync("nobody@example.com", Password, false));
            Assert.Equal(CustomSignInStatusEnum.IsNotVerified, await service.SingInAsync(_unconfirmed.Email, Password, false));
            Assert.Equal(CustomSignInStatusEnum.Failure, await service.SingInAsync(_user.Email, "Wrong1234", false));
            Assert.Null(authentication.User);

            Assert.Equal(CustomSignInStatusEnum.Success, await service.SingInAsync(_user.Email, Password, true));
            // A successful sign-in puts a principal named by the e-mail on the authentication
            // manager, and SignOut removes it.
            Assert.Equal(_user.Email, authentication.User.Identity.Name);
            service.SignOut();
            Assert.Null(authentication.User);

            (await userManager.FindByIdAsync(_user.Id)).ChangePassword = true;
            // The change flag is set on the tracked user without a save, and sign-in already
            // reports RequireToChangePassword.
            Assert.Equal(CustomSignInStatusEnum.RequireToChangePassword, await service.SingInAsync(_user.Email, Password, false));

            // Admin sign-in returns the Identity SignInStatus. It fails for a user without the
            // Administrator role, even with the right password.
            Assert.Equal(SignInStatus.Failure, await service.SingInAdminAsync(_user.Email, Password, false));
            Assert.Equal(SignInStatus.Success, await service.SingInAdminAsync((await Register("Administrator")).Email, Password, false));
            Assert.True(authentication.User.IsInRole("Administrator"));
        }

        [Fact]
        public async Task UsersAreReadWithRoleAndPlanPromotionalCodeCampaignFreePlanOrWithout()
        {
            var _admin = await Register("Consultant Advanced");
            // NameRol carries the role name whether the user is read by id or by user name, and an
            // unknown user name gives null.
            Assert.Equal("Consultant Advanced", (await service.GetbyUserIdAsync(_admin.Id)).NameRol);
            Assert.Equal("Consultant Advanced", (await service.GetbyUserNameAsync(_admin.UserName)).NameRol);
            Assert.Null(await service.GetbyUserNameAsync("nobody@example.com"));

            var _paypal = await Register();
            UserPlan(_paypal.Id, Price("Pro"), pAgreement: "I-" + _paypal.Id);
            // Reading by user name and reading by e-mail must give the same plan fields for a user
            // with a billing agreement.
            foreach (var _read in new[] { await service.GetbyUserNameAsync(_paypal.UserName), await service.GetbyUserEmailAsync(_paypal.Email) })
            {
                Assert.Equal(new object[] { "Pro", SOMSightPlanStatus.Active, true, "I-" + _paypal.Id, false }, new object[] { _read.UserPlan.PlanName, _read.Status, _read.HasPaypalPlan, _read.PaypalBillingAgreementCode, _read.HasPromotionalCode });
            }

            var _promo = await Register();
            var _code = Code(10);
            UserPlan(_promo.Id, pCode: _code);
            var _promoRead = await service.GetbyUserEmailAsync(_promo.Email);
            // With only a promotional code, the plan name comes from the code's plan, and
            // RemainingPromoDays counts the days to EndPromoCodeDate: 10 for a code ending 10 days
            // ahead.
            Assert.Equal(new object[] { "Promo", SOMSightPlanStatus.Active, true, _code.Code, 10 }, new object[] { _promoRead.UserPlan.PlanName, _promoRead.Status, _promoRead.HasPromotionalCode, _promoRead.PromotionalCode, _promoRead.RemainingPromoDays });

            // No UserPlan is added for this user. Reading by e-mail reports the campaign's free
            // plan, reading by user name reports WITHOUT, and a user with neither a plan nor a
            // free campaign also gets WITHOUT.
            var _free = await Register(pCampaign: Campaign(false, Price("Free", true).SOMSightPlan).CampaingGuid);
            Assert.Equal("Free", (await service.GetbyUserEmailAsync(_free.Email)).UserPlan.PlanName);
            Assert.Equal("WITHOUT", (await service.GetbyUserNameAsync(_free.UserName)).UserPlan.PlanName);
            Assert.Equal("WITHOUT", (await service.GetbyUserEmailAsync(_admin.Email)).UserPlan.PlanName);
        }

        [Fact]
        public async Task UsersAreListedFilteredPagedAndCountedAndCompaniesWithAssessmentsGrouped()
        {
            // A default plan named Basic is what a client without a user plan shows in the list
            // below.
            Price("Basic", pDefault: true);
            var _admin = await Register("Consultant", pCompany: "Zeta");
            var _one = await Register(pCompany: "Acme One");
            var _two = await Register(pCompany: "Acme Two");
            UserPlan(_two.Id, Price("Pro"));
            Assert.Contains(await service.GetAllUsersAsync(), x => x.Id == _one.Id && x.TenantName == "Tenant " + tenantId && x.Country.CountryName == "Chile");

            var _filter = new FilterUserGridDTO { SelectedTenantId = tenantId, Client = true, RegisterOnEnd = DateTime.Today };
            // Client restricts the count to the two clients, excluding the Consultant and the
            // administrative creator of the default campaign. A RegisterOnEnd of today includes
            // users registered today.
            Assert.Equal(2, await service.GetAllNumberOfItemsAsync(_filter));
            // The client registered later comes first, and the one without a user plan shows the
            // default Basic plan. The second page of size 1 then holds the earlier client.
            Assert.Equal(new[] { "Acme Two:Pro", "Acme One:Basic" }, (await service.GetAllUsersAsync(_filter, 1, 5)).Select(x => x.CompanyName + ":" + x.UserPlan.PlanName));
            Assert.Equal(_one.Id, (await service.GetAllUsersAsync(_filter, 2, 1)).Single().Id);
            var _before = new FilterUserGridDTO { SelectedTenantId = tenantId, Client = true, RegisterOnEnd = DateTime.Today.AddDays(-1) };
            // An end date of yesterday excludes everyone registered today.
            Assert.Equal(0, await service.GetAllNumberOfItemsAsync(_before));
            Assert.Empty(await service.GetAllUsersAsync(_before, 1, 5));
            // Company names match by contains, ignoring case, so "E" finds all three registered
            // users of the default campaign. The creator, who has no campaign, is not counted.
            Assert.Equal(3, await service.GetAllNumberOfItemsAsync(new FilterUserGridDTO { SelectedTenantId = tenantId, CampaignId = defaultCampaign.Id, CompanyName = "E", RegisterOnInit = DateTime.Today }));
            // With AllTenant, the e-mail is matched across tenants and regardless of case.
            Assert.Equal(1, await service.GetAllNumberOfItemsAsync(new FilterUserGridDTO { AllTenant = true, Email = _admin.Email.ToUpper() }));
            Assert.Equal(0, await service.GetAllNumberOfItemsAsync(new FilterUserGridDTO { SelectedTenantId = tenantId, RegisterOnInit = DateTime.Today.AddDays(1) }));

            foreach (var _user in new[] { _admin, _one, await Register(pCompany: "Zeta") })
            {
                await service.UpdateHasAssessmentBasicAsync(_user.Id);
            }

            Func<CompanyUserDTO, string> _row = x => x.CompanyName + ":" + x.Country + ":" + x.Total;
            // Groups users with a basic assessment by company, in company-name order, one row per
            // page here. The list ends with an extra row whose company is empty, whose country is
            // -1 and whose Total is the number of groups before paging: two, the first company and
            // Zeta.
            var _companies = service.GetAssessmentUserByCompany(new FilterCompanyGridDTO { SelectedTenantId = tenantId }, 1, 1);
            Assert.Equal(new[] { "Acme One:Chile:1", ":-1:2" }, _companies.Select(_row));
            // GetDataItemsCount gives that same total, 2, from the paged list.
            Assert.Equal(2, service.GetDataItemsCount(_companies));
            // Without paging, the Consultant and the client of Zeta fall into one group of 2,
            // followed by a total row of 1. The company filter matches ignoring case.
            Assert.Equal(new[] { "Zeta:Chile:2", ":-1:1" }, service.GetAssessmentUserByCompany(new FilterCompanyGridDTO { SelectedTenantId = tenantId, CompanyName = "zet" }, null, null).Select(_row));
        }

        [Fact]
        public async Task UsersAreUpdatedFlaggedCleanedAndRemoved()
        {
            var _user = await Register();
            var _industries = new[] { new NS_tblIndustry(), new NS_tblIndustry() };
            context.AddRange(_industries);
            context.SaveChanges();
            _user.CompanyName = "Beta";
            _user.Telephone = "555";
            _user.IdIndustry_Id = _industries[0].Id;
            // Telephone is stored and read back as PhoneNumber.
            Assert.True((await service.UpdateUserAsync(_user)).Succeeded);
            var _read = await service.GetbyUserIdAsync(_user.Id);
            Assert.Equal(new object[] { "Beta", "555", _industries[0].Id }, new object[] { _read.CompanyName, _read.PhoneNumber, _read.IdIndustry_Id });
            _user.IdIndustry_Id = _industries[1].Id;
            Assert.True((await service.UpdateUserAsync(_user)).Succeeded);
            Assert.Equal(_industries[1].Id, (await service.GetbyUserIdAsync(_user.Id)).IdIndustry_Id);
            _user.IdIndustry_Id = null;
            Assert.True((await service.UpdateUserAsync(_user)).Succeeded);
            // A null IdIndustry_Id leaves the industry already set instead of clearing it.
            Assert.Equal(_industries[1].Id, (await service.GetbyUserIdAsync(_user.Id)).IdIndustry_Id);
            // The updates leave a CRM queue entry for the user with State false.
            Assert.True(context.CRMQueue.Any(x => x.UserId == _user.Id && !x.State));

            service.MarkMeasureMyPlatformAgentDownloadedSAMLive(_user.Id);
            // After marking that download, only the SAM Live entry of the two-item SAMClientList
            // is true.
            Assert.Equal(new[] { true, false }, (await service.GetSAMClientByUserIdAsync(_user.Id)).SAMClientList.Select(x => x.HasSAMClient));
            service.MarkMeasureMyPlatformAgentDownloadedSAM360(_user.Id);
            service.SaveLastLoginDate(_user.Id);
            service.UpdateSam360Information(new UserDTO { Id = _user.Id, Sam360Information = "customer 7" });
            await service.UpdateHasAssessmentAdvancedAsync(_user.Id);
            // UpdateUserDefaultPlan runs on a second user whose campaign has a plan, so that user
            // got a first price at registration. Afterwards no user of the tenant keeps
            // FirstRangePriceByPlanId.
            service.UpdateUserDefaultPlan((await Register(pCampaign: Campaign(false, Price("Pro").SOMSightPlan).CampaingGuid)).Id);
            var _stored = Stored(_user.Id);
            Assert.Equal(new object[] { true, true, "customer 7", true }, new object[] { _stored.HasDownloadedSAMLiveAgent, _stored.HasDownloadedSAM360Agent, _stored.Sam360Information, _stored.HasAssessmentAdvanced });
            // LastLoginDate is in UTC, and a minute of slack covers the time the test takes.
            Assert.True(_stored.LastLoginDate > DateTime.UtcNow.AddMinutes(-1));
            Assert.Empty(context.Users.Where(x => x.TenantId == tenantId && x.FirstRangePriceByPlanId != null));

            UserPlan(_user.Id, Price("Pro"));
            // With a user plan present, CleanUser returns 2, resets the download and assessment
            // flags, and deletes the user's plans.
            Assert.Equal(2, service.CleanUser(_user.Id));
            _stored = Stored(_user.Id);
            Assert.False(_stored.HasDownloadedSAMLiveAgent || _stored.HasAssessmentAdvanced || context.UserPlans.Any(x => x.UserId == _user.Id));

            UserPlan(_user.Id, Price("Pro"));
            var _code = Code(30);
            _code.AssignedToId = _user.Id;
            context.Add(_code);
            context.SaveChanges();
            // Not tracked, as in a later request: the database itself must unassign the code.
            context.Entry(_code).State = Microsoft.EntityFrameworkCore.EntityState.Detached;
            // RemoveUserOfSomsight deletes the Identity user and returns 2 here. The code assigned
            // to that user is left unassigned in the database.
            Assert.Equal(2, service.RemoveUserOfSomsight(_user.Id));
            Assert.Null(await userManager.FindByIdAsync(_user.Id));
            Assert.Null(context.PromoCodes.AsNoTracking().Single(x => x.Id == _code.Id).AssignedToId);
        }

        [Fact]
        public async Task AdministratorUpdatesRolesPasswordAndTheCRMLeadOthersOnlyTheContact()
        {
            var _user = await Register("Consultant");
            var _model = await service.GetbyUserEmailAsync(_user.Email);
            _model.UserRoleId = "Consultant Advanced";
            _model.ResetPassword = "Other1234";
            _model.ForcePasswordChange = true;
            // An Administrator caller replaces the roles, resets the password and forces a
            // password change at the next sign-in.
            Assert.True((await service.UpdateUserAdmin(_model, "Administrator")).Succeeded);
            Assert.Equal(new[] { "Consultant Advanced" }, userManager.GetRoles(_user.Id));
            Assert.Equal(CustomSignInStatusEnum.RequireToChangePassword, await service.SingInAsync(_user.Email, "Other1234", false));
            _model.ResetPassword = "weak";
            // A password that fails validation makes the update fail and keeps the previous
            // password and change flag.
            Assert.False((await service.UpdateUserAdmin(_model, "Administrator")).Succeeded);
            Assert.Equal(CustomSignInStatusEnum.RequireToChangePassword, await service.SingInAsync(_user.Email, "Other1234", false));

            var _client = await Register();
            // The client is synchronised first so its UserName is a lead GUID. The admin update
            // then writes companyname and telephone1 to that lead.
            await service.SyncronizeUserCRM(_client.Id);
            _model = await service.GetbyUserEmailAsync(_client.Email);
            _model.CompanyName = "Gamma";
            _model.Telephone = "777";
            Assert.True((await service.UpdateUserAdmin(_model, "Administrator")).Succeeded);
            Assert.Equal(new object[] { "Gamma", "777" }, new[] { "companyname", "telephone1" }.Select(x => org.Retrieve("lead", Guid.Parse(_model.UserName), new ColumnSet(true))[x]));
            // This update gives the client no role.
            Assert.Empty(userManager.GetRoles(_client.Id));
            _model.CountryId = null;
            _model.CampaignId = null;
            Assert.True((await service.UpdateUserAdmin(_model, "Administrator")).Succeeded);
            // Clearing CountryId and CampaignId removes the country reference from the lead.
            Assert.False(org.Retrieve("lead", Guid.Parse(_model.UserName), new ColumnSet(true)).Contains("new_country"));

            _model.ContactName = "Eva";
            _model.CompanyName = "Ignored";
            // A Consultant caller changes only the contact fields: ContactName is stored and the
            // company stays as before.
            Assert.True((await service.UpdateUserAdmin(_model, "Consultant")).Succeeded);
            var _stored = Stored(_client.Id);
            Assert.Equal(new[] { "Eva", "Gamma" }, new[] { _stored.ContactName, _stored.CompanyName });
        }

        [Fact]
        public async Task StatusChecksSwitchOffExpiredCodesAndFollowTheBillingAgreement()
        {
            var _promo = await Register();
            var _code = Code(-1);
            UserPlan(_promo.Id, pCode: _code);
            // Code(-1) ended yesterday, so the check switches the code's Status off.
            await service.CheckUserStatusValidationsAsync(_promo.Email);
            Assert.False(context.PromoCodes.AsNoTracking().Single(x => x.Id == _code.Id).Status);

            var _paypal = await Register();
            int _planId = UserPlan(_paypal.Id, Price("Pro"), pAgreement: "I-" + _paypal.Id).Id;
            // The lambda reads _planId each time it is called, so after the reassignment below it
            // reads the third user's plan.
            Func<SOMSightPlanStatus> _status = () => context.UserPlans.AsNoTracking().Single(x => x.Id == _planId).Status;
            await service.CheckUserStatusValidationsAsync(_paypal.Email);
            // The check follows the PayPal agreement: before ReActivate the plan becomes Inactive,
            // and after it the plan is Active again.
            Assert.Equal(SOMSightPlanStatus.Inactive, _status());
            Agreement.ReActivate(new APIContext("token"), "I-" + _paypal.Id, new AgreementStateDescriptor());
            await service.CheckUserStatusValidationsAsync(_paypal.Email);
            Assert.Equal(SOMSightPlanStatus.Active, _status());

            var _noAgreement = await Register();
            _planId = UserPlan(_noAgreement.Id, Price("Pro")).Id;
            await service.CheckUserStatusValidationsAsync(_noAgreement.Email);
            // A plan with no billing agreement becomes Inactive, and an error naming the user's
            // e-mail is written to the file set by the ErrorLogFile app setting.
            Assert.Equal(SOMSightPlanStatus.Inactive, _status());
            Assert.Contains("billing agreement from paypal for the user " + _noAgreement.Email, File.ReadAllText(ConfigurationManager.AppSettings["ErrorLogFile"]));
        }

        [Fact]
        public async Task UsersNamedByEmailGetALeadAndAUserIsSyncedToItsLead()
        {
            var _user = await Register();
            var _withoutCampaign = await userManager.FindByIdAsync((await Register()).Id);
            _withoutCampaign.Campaign = null;
            _withoutCampaign.CampaignId = null;
            await userManager.UpdateAsync(_withoutCampaign);
            // After SyncronizeUsers each synced user's UserName is its lead GUID, and a user
            // without a campaign gets a lead with no campaignid.
            await service.SyncronizeUsers();
            Assert.False(org.Retrieve("lead", Guid.Parse(Stored(_withoutCampaign.Id).UserName), new ColumnSet(true)).Contains("campaignid"));
            await service.SyncronizeUserCRM(_withoutCampaign.Id);
            var _synced = Stored(_user.Id);
            var _lead = org.Retrieve("lead", Guid.Parse(_synced.UserName), new ColumnSet(true));
            // The lead carries the e-mail and the tenant name, plus references to the default
            // campaign's CRM campaign and to the country's CRM entity.
            Assert.Equal(new object[] { _user.Email, "Tenant " + tenantId, defaultCampaign.CRMCampaignId, country.CountryCode }, new[] { _lead["emailaddress1"], _lead["new_tenant"], ((EntityReference)_lead["campaignid"]).Id, ((EntityReference)_lead["new_country"]).Id });

            var _other = await Register();
            await service.SyncronizeUserCRM(_other.Id);
            string _leadId = Stored(_other.Id).UserName;
            Assert.Equal(_other.Email, org.Retrieve("lead", Guid.Parse(_leadId), new ColumnSet(true))["emailaddress1"]);

            var _stored = await userManager.FindByIdAsync(_other.Id);
            _stored.CompanyName = "Delta";
            // CompanyName is changed only on the tracked entity. Syncing again updates the same
            // lead, keeps UserName, and writes the new company name.
            await service.SyncronizeUserCRM(_other.Id);
            Assert.Equal(new object[] { _leadId, "Delta" }, new[] { Stored(_other.Id).UserName, org.Retrieve("lead", Guid.Parse(_leadId), new ColumnSet(true))["companyname"] });
        }

        [Fact]
        public async Task EmailIsSentThroughTheMessageServiceOfTheManager()
        {
            var _user = await Register();
            await service.SendEmailAsync(_user.Id, "Welcome", "Hello");
            // The manager's EmailService sends to the user's e-mail with the given subject and
            // body, and exactly one message is recorded.
            Assert.Equal(new[] { _user.Email, "Welcome", "Hello" }, new[] { mails.Single().Destination, mails[0].Subject, mails[0].Body });
        }
    }
}
