/*
 * Exercises the CRM-facing services against a live organisation service and the local database:
 * leads, accounts, contacts, tasks, campaigns, countries and states, plus the synchronisations
 * that bring local countries, states and campaigns in step with the CRM. Each test seeds records
 * directly, either in the CRM through org or in the local tables through context. It then calls a
 * service and reads the result back through org or the service. xUnit builds a new class instance
 * per fact, so each test gets its own context, org and owner, while CRM records persist across
 * tests. Services are rebuilt from the helpers on every call, all over that one context.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BelleTix;
using BelleTix.Utils;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Microsoft.Xrm.Tooling.Connector;
using SOMSightModels;
using SOMSightModels.Country;
using SOMSightModels.CRM;
using SOMSightModels.Shared;
using SOMSightRepositories;
using SOMSightRepositories.Common;
using Xunit;

namespace SOMSight.Tests
{
    /// <summary>
    /// The CRM stand-in is shared by the process and the synchronisations delete what the CRM lacks: these tests run one at a time.
    /// </summary>
    [Collection("CRM")]
    public class CRMTests
    {
        /// <summary>
        /// Every service built below shares this context, so rows the test adds and saves are
        /// visible to the service, and rows the service writes can be read back here.
        /// </summary>
        private readonly SOMSightContext context = TestDb.NewContext();
        /// <summary>
        /// Used to create and inspect CRM records directly, around the code under test, so seeding
        /// and assertions do not depend on the service's own reads.
        /// </summary>
        private readonly IOrganizationService org = new CrmServiceClient("").OrganizationWebProxyClient;
        /// <summary>
        /// The configured default owner; leads and CRM campaigns are created with it, and the lead
        /// read-back expects it as Ownerid.
        /// </summary>
        private readonly Guid owner = new Guid(new ConfigUtility().GetDefaultCrmOwnerId());

        private CountryService Countries()
        {
            // A new repository and unit of work each call, all on the shared context; the sync
            // test calls this twice, so the listing after the sync comes from a separate instance.
            return new CountryService(new CountryRepository(context), TestDb.Crm(context), new UnitOfWork(context));
        }

        private CampaignService Campaigns()
        {
            return new CampaignService(new CampaignRepository(context), new UnitOfWork(context), TestDb.Crm(context), new ConfigUtility());
        }

        private CRMLeadDTO Lead(string pFirstName = "Ana")
        {
            // The e-mail gets a fresh GUID in "N" form, 32 hex digits without hyphens, because the
            // service finds leads, contacts and accounts by e-mail and CRM records outlive each
            // test; a fixed address would match records from earlier runs.
            return new CRMLeadDTO { FirstName = pFirstName, LastName = "Diaz", CompanyName = "Acme", Email = Guid.NewGuid().ToString("N") + "@example.com", NumberOfEmployees = 10, NumberOfPCs = 5, Ownerid = owner };
        }

        /// <summary>
        /// Creates a CRM record holding only new_name and at most one extra attribute, such as a
        /// state's new_countryid reference, and returns the id the CRM assigned.
        /// </summary>
        private Guid CrmRecord(string pEntity, string pName, string pAttribute = null, object pValue = null)
        {
            var _entity = new Entity(pEntity) { ["new_name"] = pName };
            if (pAttribute != null)
            {
                _entity[pAttribute] = pValue;
            }

            return org.Create(_entity);
        }

        private Guid NewUser(string pUserName)
        {
            // The user name is set after creation and saved; the leads test passes a lead id as
            // the name and expects that lead to survive the lead synchronisation.
            var _user = TestDb.NewUser(context, Guid.NewGuid(), "Acme");
            _user.UserName = pUserName;
            context.SaveChanges();
            return _user.Id;
        }

        [Fact]
        public async Task LeadIsInsertedWithItsAccountAndContactThenReadAndValidated()
        {
            var _crm = TestDb.Crm(context);
            var _lead = Lead();
            _lead.CountryId = CrmRecord("new_country", "Chile");
            _lead.StateId = CrmRecord("new_state", "Biobio");
            _lead.CampaignId = (Guid)_crm.InsertCRMCampaign(new CRMCampaignDTO { Name = "Spring", Ownerid = owner });
            // An account with the lead's e-mail exists before the insert; the later asserts expect
            // the lead linked to this same account and its name changed from "Old" to the lead's
            // company "Acme".
            Guid _accountId = org.Create(new Entity("account") { ["name"] = "Old", ["emailaddress1"] = _lead.Email });

            Guid _id = await _crm.InsertCRMLeadAsync(_lead);
            // The insert also produces a contact for the e-mail; ValidEntityForEmail gives the
            // matching id or Guid.Empty when none matches, as the lookup of an unused address
            // shows.
            Guid _contactId = await _crm.ValidEntityForEmail("contact", "emailaddress1", _lead.Email);
            Assert.NotEqual(Guid.Empty, _contactId);
            Assert.Equal("Acme", org.Retrieve("account", _accountId, new ColumnSet("name"))["name"]);
            Assert.Equal(_id, await _crm.ValidEntityForEmail("lead", "emailaddress1", _lead.Email));
            Assert.Equal(Guid.Empty, await _crm.ValidEntityForEmail("lead", "emailaddress1", "nobody@example.com"));

            // The consultant is linked on the lead after the insert so both reads can be checked
            // to resolve its full name, personal e-mail and job title.
            Guid _consultant = org.Create(new Entity("systemuser") { ["firstname"] = "Eva", ["lastname"] = "Ruiz", ["personalemailaddress"] = "eva@example.com", ["jobtitle"] = "Consultant" });
            org.Update(new Entity("lead", _id) { ["new_consultant"] = new EntityReference("systemuser", _consultant) });
            var _read = await _crm.GetCRMLeadByEMailAsync(_lead.Email);
            // Comparing arrays checks all fields in one assert; ContactName joins first and last
            // name with a space, "Ana Diaz", and country, state and campaign come back as names,
            // not ids.
            Assert.Equal(new object[] { _id, _accountId, _contactId, "Ana Diaz", "Chile", "Biobio", "Spring", owner, "Eva Ruiz", "eva@example.com", "Consultant" },
                new object[] { _read.Id, _read.AccountId, _read.ContactId, _read.ContactName, _read.CountryName, _read.StateName, _read.CampaignName, _read.Ownerid, _read.ConsultantName, _read.MicrosoftConsultantEmail, _read.Tittle });
            // The synchronous read by id is expected to resolve the same contact, location and
            // consultant values.
            var _byId = _crm.GetCRMLeadById(_id);
            Assert.Equal(new object[] { _lead.Email, _contactId, "Chile", "Biobio", "Eva Ruiz", "eva@example.com" },
                new object[] { _byId.Email, _byId.ContactId, _byId.CountryName, _byId.StateName, _byId.ConsultantName, _byId.MicrosoftConsultantEmail });

            // The value built for this lead and e-mail is accepted, and one differing in a single
            // character is rejected.
            Assert.True(_crm.ValidateLeadIdPassword(_id, _lead.Email, "#10$5*"));
            Assert.False(_crm.ValidateLeadIdPassword(_id, _lead.Email, "#10$6*"));

            // The lead of the default owner found by e-mail is updated, not inserted again.
            _lead.FirstName = "Bea";
            // The e-mail is unchanged, so the second insert hits the same lead; the same id and
            // the new first name together show no second lead was made.
            Assert.Equal(_id, await _crm.InsertCRMLeadAsync(_lead));
            Assert.Equal("Bea", org.Retrieve("lead", _id, new ColumnSet("firstname"))["firstname"]);
        }

        [Fact]
        public async Task LeadIsInsertedUpdatedAndItsStatusesSet()
        {
            var _crm = TestDb.Crm(context);
            var _lead = Lead();
            _lead.Id = (Guid)_crm.InsertCRMLead(_lead);
            _lead.FirstName = "Bea";

            // With the flag true, the update is expected to write the name, set the SOMSight
            // status to Registrado and point parentaccountid at the account found by the lead's
            // e-mail.
            await _crm.UpdateCRMLeadAsync(_lead, true);
            var _stored = org.Retrieve("lead", _lead.Id, new ColumnSet(true));
            Assert.Equal("Bea", _stored["firstname"]);
            Assert.Equal((int)CRMSOMSightStatusCode.Registrado, ((OptionSetValue)_stored[SharedConst.CRM_SOMSIGHT_STATUS]).Value);
            Assert.Equal(await _crm.ValidEntityForEmail("account", "emailaddress1", _lead.Email), ((EntityReference)_stored["parentaccountid"]).Id);

            // The async status-reason call and UpdateSOMSightStatus write the same option-set
            // field; each is checked by setting a value different from the one before and reading
            // it back.
            await _crm.UpdateCRMLeadStatusReasonAsync(_lead.Id, CRMSOMSightStatusCode.Activo);
            Assert.Equal((int)CRMSOMSightStatusCode.Activo, ((OptionSetValue)org.Retrieve("lead", _lead.Id, new ColumnSet(true))[SharedConst.CRM_SOMSIGHT_STATUS]).Value);
            _crm.UpdateSOMSightStatus(_lead.Id, CRMSOMSightStatusCode.Registrado);
            Assert.Equal((int)CRMSOMSightStatusCode.Registrado, ((OptionSetValue)org.Retrieve("lead", _lead.Id, new ColumnSet(true))[SharedConst.CRM_SOMSIGHT_STATUS]).Value);

            _crm.UpdateAssessmentStatus(_lead.Id, CRMAssessmentStatusCode.Descargado);
            _crm.UpdateAssessmentStatus(_lead.Id, CRMAssessmentStatusCode.GITExpressRealizado);
            _crm.UpdateAssessmentStatus(_lead.Id, CRMAssessmentStatusCode.Descargado);
            // The assessment field is a multi-select set: Descargado, GITExpressRealizado, then
            // Descargado again leaves two values in first-added order, so a repeat is not added
            // twice.
            var _set = (OptionSetValueCollection)org.Retrieve("lead", _lead.Id, new ColumnSet(true))[SharedConst.CRM_ASSESSMENT_STATUS];
            Assert.Equal(new[] { (int)CRMAssessmentStatusCode.Descargado, (int)CRMAssessmentStatusCode.GITExpressRealizado }, _set.Select(x => x.Value));
        }

        [Fact]
        public async Task LeadsAreDeletedWithContactAndAccountAndWhenNoUserHasThem()
        {
            var _crm = TestDb.Crm(context);
            // Three leads: the first is deleted directly, the second is claimed by a local user,
            // and the third is left for the synchronisation to remove.
            var _leads = new[] { Lead(), Lead(), Lead() };
            foreach (var _lead in _leads)
            {
                _lead.Id = await _crm.InsertCRMLeadAsync(_lead);
            }

            // The lead passed in is the one read back by id, so it carries its contact and account
            // ids; afterwards no lead, contact or account with its e-mail remains.
            await _crm.DeleteCRMLead(_crm.GetCRMLeadById(_leads[0].Id));
            foreach (var _entity in new[] { "lead", "contact", "account" })
            {
                Assert.Equal(Guid.Empty, await _crm.ValidEntityForEmail(_entity, "emailaddress1", _leads[0].Email));
            }

            Guid _other = CrmRecord("new_country", "Gone");
            _crm.DeleteEntity("new_country", _other);
            // The lookup is by new_countryid with the id as text, so ValidEntityForEmail works for
            // any attribute, not only e-mail fields.
            Assert.Equal(Guid.Empty, await _crm.ValidEntityForEmail("new_country", "new_countryid", _other.ToString()));

            NewUser(_leads[1].Id.ToString());
            // After the sync the claimed lead is still found, while the unclaimed lead and its
            // contact are gone.
            await _crm.SyncronizeLeadsCRMtoSomsight();
            Assert.Equal(_leads[1].Id, await _crm.ValidEntityForEmail("lead", "emailaddress1", _leads[1].Email));
            Assert.Equal(Guid.Empty, await _crm.ValidEntityForEmail("lead", "emailaddress1", _leads[2].Email));
            Assert.Equal(Guid.Empty, await _crm.ValidEntityForEmail("contact", "emailaddress1", _leads[2].Email));
        }

        [Fact]
        public async Task AccountsAndContactsAreInsertedUpdatedAndRead()
        {
            var _crm = TestDb.Crm(context);
            var _lead = Lead();
            // The account takes its name from CompanyName; after changing that field the update
            // renames the stored account to "Beta".
            _lead.AccountId = await _crm.InsertCRMAccount(_lead);
            _lead.CompanyName = "Beta";
            await _crm.UpdateCRMAccountAsync(_lead);
            Assert.Equal("Beta", org.Retrieve("account", _lead.AccountId, new ColumnSet("name"))["name"]);

            _lead.ContactId = await _crm.InsertCRMContactAsync(_lead);
            _lead.LastName = "Soto";
            // Only the last name changed, so the read back keeps "Ana" with "Soto" and the same
            // e-mail.
            await _crm.UpdateCRMContactAsync(_lead);
            var _contact = _crm.GetCRMContactById(_lead.ContactId);
            Assert.Equal(new[] { "Ana", "Soto", _lead.Email }, new[] { _contact.FirstName, _contact.LastName, _contact.EMailAddress1 });
        }

        [Fact]
        public async Task TaskIsCreatedOnALeadAndAssignedToTheTeam()
        {
            var _crm = TestDb.Crm(context);
            Guid _leadId = (Guid)_crm.InsertCRMLead(Lead());
            // A random id never created in the CRM; the test expects the task's ownerid to carry
            // it as given.
            Guid _team = Guid.NewGuid();
            await _crm.InsertCRMActivityAsync(new CRMTask { Subject = "Call", Description = "Done", LeadId = _leadId, OwnerId = _team });

            var _query = new QueryExpression("task") { ColumnSet = new ColumnSet(true) };
            _query.Criteria.AddCondition("regardingobjectid", ConditionOperator.Equal, _leadId);
            // Single fails unless exactly one task is regarding this lead, which also catches a
            // duplicate insert.
            var _task = org.RetrieveMultiple(_query).Entities.Single();
            Assert.Equal(new object[] { "Call", _team }, new object[] { _task["subject"], ((EntityReference)_task["ownerid"]).Id });
        }

        [Fact]
        public async Task CRMCampaignsCountriesStatesAndOptionValuesAreServed()
        {
            var _crm = TestDb.Crm(context);
            Guid _campaignId = (Guid)_crm.InsertCRMCampaign(new CRMCampaignDTO { Name = "Summer", ExpectedResponse = 7, Ownerid = owner });
            // The update DTO leaves ExpectedResponse unset, yet the read still gives 7, so the
            // update is expected not to overwrite it.
            _crm.UpdateCRMCampaign(new CRMCampaignDTO { Id = _campaignId, Name = "Autumn", Ownerid = owner });
            var _campaign = _crm.GetCRMCampaigncById(_campaignId);
            Assert.Equal(new object[] { "Autumn", 7 }, new object[] { _campaign.Name, _campaign.ExpectedResponse });
            Assert.Contains(await _crm.GetAllCRMCampaignsAsync(), x => x.Id == _campaignId && x.Name == "Autumn");

            Guid _countryId = CrmRecord("new_country", "Peru");
            Guid _stateId = CrmRecord("new_state", "Cusco", "new_countryid", new EntityReference("new_country", _countryId));
            // A state without new_countryid; the state listing must leave it out, while the linked
            // state carries its country's id and name.
            Guid _orphanId = CrmRecord("new_state", "Nowhere");
            Assert.Contains(await _crm.GetAllCRMCountriesAsync(), x => x.CountryCode == _countryId && x.CountryName == "Peru");
            var _states = await _crm.GetAllCRMStatesAsync();
            Assert.Contains(_states, x => x.StateId == _stateId && x.Name == "Cusco" && x.CountryId == _countryId && x.CountryName == "Peru");
            Assert.DoesNotContain(_states, x => x.StateId == _orphanId);

            var _request = new InsertOptionValueRequest { EntityLogicalName = "lead", AttributeLogicalName = SharedConst.CRM_ASSESSMENT_STATUS, Label = new Label("x", 1033) };
            // Each InsertOptionValueRequest returns the next free value, so probing before and
            // after brackets the service's insert: for example 10 before, the service takes 11,
            // the second probe gets 12, which equals before plus 2 only if exactly one value was
            // added in between.
            int _before = ((InsertOptionValueResponse)org.Execute(_request)).NewOptionValue;
            _crm.AddAssessmentOptionValue();
            Assert.Equal(_before + 2, ((InsertOptionValueResponse)org.Execute(_request)).NewOptionValue);
        }

        /// <summary>
        /// Adds a local country with an optional CRM code and returns the id the database assigned
        /// on save.
        /// </summary>
        private int LocalCountry(string pName, Guid? pCode)
        {
            var _country = new NS_TblCountry { CountryName = pName, CountryCode = pCode };
            context.Countries.Add(_country);
            context.SaveChanges();
            return _country.Id;
        }

        [Fact]
        public async Task CountriesAreListedPagedFoundAndChanged()
        {
            // The unique prefix makes the name filter match exactly the two countries added here,
            // B with a CRM code and A without.
            string _prefix = Guid.NewGuid().ToString("N");
            Guid _code = Guid.NewGuid();
            int _id = LocalCountry(_prefix + "B", _code);
            LocalCountry(_prefix + "A", null);
            var _service = Countries();

            Assert.Contains(_service.GetAllCountries(), x => x.Id == _id);
            var _filter = new FilterCountriesGridDTO { CountryName = _prefix };
            Assert.Equal(2, await _service.GetAllNumberOfItemsAsync(_filter));
            // With pages of one, the second page holds the B country, so the listing puts the A
            // country first.
            Assert.Equal(_id, (await _service.GetAllCountriesAsync(_filter, 2, 1)).Single().Id);
            Assert.Equal(_code, (await _service.GetCountryById(_id)).CountryCode);
            Assert.Equal(_id, (await _service.GetCountryByNameAsync(_prefix + "B")).Id);
            Assert.Equal(_id, _service.GetCountryByCountryCRMId(_code).Id);
            // Looking up by CRM code and getting the code back by local id both tie the local row
            // to its CRM record.
            Assert.Equal(_code, await _service.GetCRMIdByCountryIdAsync(_id));

            // The DTO carries only Id and Region; the region is expected to be stored for that
            // country.
            await _service.UpdateCountryRegion(new CountryDTO { Id = _id, Region = "LATAM" });
            Assert.Equal("LATAM", _service.GetCountryByID(_id).Region);
        }

        [Fact]
        public async Task CountriesAreBroughtInStepWithTheCRM()
        {
            Guid _renamed = CrmRecord("new_country", "Brasil");
            Guid _added = CrmRecord("new_country", "Uruguay");
            int _keptId = LocalCountry("Brazil", _renamed);
            int _noCodeId = LocalCountry("Nocode", null);
            int _goneId = LocalCountry("Gone", Guid.NewGuid());

            // Expected result: the row coded to "Brasil" keeps its id and takes the CRM name,
            // "Uruguay" is added, and the rows without a code or with a code unknown to the CRM
            // are removed.
            await Countries().SyncronizeCRIM();
            var _local = Countries().GetAllCountries();
            Assert.Contains(_local, x => x.Id == _keptId && x.CountryName == "Brasil");
            Assert.Contains(_local, x => x.CountryCode == _added && x.CountryName == "Uruguay");
            Assert.DoesNotContain(_local, x => x.Id == _noCodeId || x.Id == _goneId);
        }

        [Fact]
        public async Task StatesAreListedAndBroughtInStepWithTheCRM()
        {
            Guid _crmCountry = CrmRecord("new_country", "Mexico");
            int _countryId = LocalCountry("Mexico", _crmCountry);
            Guid _renamed = CrmRecord("new_state", "Jalisco", "new_countryid", new EntityReference("new_country", _crmCountry));
            Guid _added = CrmRecord("new_state", "Sonora", "new_countryid", new EntityReference("new_country", _crmCountry));
            // A state under a CRM country with no local row; the sync must not bring it in because
            // it has no local country to attach to.
            Guid _noLocalCountry = CrmRecord("new_state", "Lost", "new_countryid", new EntityReference("new_country", CrmRecord("new_country", "Elsewhere")));
            // "Jal." is linked to a CRM state and should be renamed; "Old" has no CRMId and should
            // be removed.
            context.States.AddRange(new NS_TblStates { Name = "Jal.", CountryId = _countryId, CRMId = _renamed }, new NS_TblStates { Name = "Old", CountryId = _countryId });
            context.SaveChanges();
            var _service = new StatesService(new StatesRepository(context), Countries(), TestDb.Crm(context), new UnitOfWork(context));

            // The service receives a CountryService so CRM country references on states can be
            // matched to local country ids.
            await _service.SyncronizeCRM();
            var _states = await _service.GetStatesByCountryIdAsync(_countryId);
            Assert.Equal(new[] { "Jalisco", "Sonora" }, _states.Select(x => x.Name));
            Assert.DoesNotContain(await _service.GetAllStatesAsync(), x => x.CRMId == _noLocalCountry);
            // The last state listed is the added "Sonora", and its CRM id maps back to the record
            // created for it.
            Assert.Equal(_added, await _service.GetCRMIdByStateIdAsync(_states.Last().Id.Value));
        }

        [Fact]
        public async Task CampaignsAreInsertedListedFoundUpdatedAndDeleted()
        {
            var _tenantId = Guid.NewGuid();
            string _userName = Guid.NewGuid().ToString("N");
            Guid _userId = NewUser(_userName);
            var _service = Campaigns();
            await _service.InsertCampaignAsync(new CampaignDTO { Name = "First", IsDefaultCampaign = true }, _userId, _tenantId);
            // Both inserts ask to be default, yet the listing shows one default followed by one
            // non-default, so a tenant keeps a single default.
            await _service.InsertCampaignAsync(new CampaignDTO { Name = "Second", IsDefaultCampaign = true }, _userId, _tenantId);

            var _all = (await _service.GetAllCampaignsByTenantIdAsync(_tenantId)).ToList();
            Assert.Equal(new[] { true, false }, _all.Select(x => x.IsDefaultCampaign));
            // The filter combines creator user name, creation date from now in UTC and tenant, and
            // both campaigns are expected to match it.
            var _filter = new FilterCampaignDTO { CreatedBy = _userName, CreatedDateInit = DateTime.UtcNow, SelectedTenantId = _tenantId };
            Assert.Equal(2, await _service.GetAllNumberOfItemsAsync(_filter));
            Assert.Single(await _service.GetAllCampaignsAsync(_filter, 2, 1));
            // A day-first culture reads the filter date as written.
            var _culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-ES");
            _filter.CreatedDateInit = new DateTime(2020, 1, 31);
            // Only the part of the call that runs before its first pending await sees es-ES; the
            // culture is restored before awaiting so the rest of the test runs with the original
            // one.
            Task<int> _count = _service.GetAllNumberOfItemsAsync(_filter);
            System.Threading.Thread.CurrentThread.CurrentCulture = _culture;
            Assert.Equal(2, await _count);
            Assert.Contains(await _service.GetAllCampaignsAsync(), x => x.Id == _all[1].Id);
            Assert.Equal(_all[1].Id, (await _service.GetCampaignByGuidAsync(_all[1].CampaingGuid, _tenantId)).Id);
            // For an existing GUID in this tenant the result is 1.
            Assert.Equal(1, await _service.ExistCampaignByGuid(_all[1].CampaingGuid, _tenantId));

            var _second = await _service.GetCampaignByIdAsync(_all[1].Id);
            _second.Name = "Renamed";
            _second.IsDefaultCampaign = true;
            // Linking the second campaign to a new CRM campaign lets the update be checked on both
            // sides: the local row found by CRM id and the CRM record are both renamed.
            _second.CRMCampaignId = TestDb.Crm(context).InsertCRMCampaign(new CRMCampaignDTO { Name = "Second", Ownerid = owner });
            await _service.UpdateCampaignAsync(_second, _userId);
            Assert.Equal("Renamed", (await _service.GetCampaignByGuidCRMAsync(_second.CRMCampaignId.Value, _tenantId)).Name);
            Assert.Equal("Renamed", TestDb.Crm(context).GetCRMCampaigncById(_second.CRMCampaignId.Value).Name);
            // The default campaign, not yet in the CRM, is updated and stays the tenant's only default.
            await _service.UpdateCampaignAsync(await _service.GetCampaignByIdAsync(_all[0].Id), _userId);
            // Even after the second campaign was saved with the default flag set, the tenant still
            // lists exactly one default, first.
            Assert.Equal(new[] { true, false }, (await _service.GetAllCampaignsByTenantIdAsync(_tenantId)).Select(x => x.IsDefaultCampaign));

            _service.DeleteCampaign(_all[0].Id);
            // Deleting by local id leaves the tenant with one campaign.
            Assert.Single(await _service.GetAllCampaignsByTenantIdAsync(_tenantId));
        }

        [Fact]
        public async Task CampaignsAreBroughtInStepWithTheCRM()
        {
            var _tenantId = Guid.NewGuid();
            var _service = Campaigns();
            await _service.InsertCampaignAsync(new CampaignDTO { Name = "Local" }, NewUser(Guid.NewGuid().ToString("N")), _tenantId);
            Guid _crmOnly = (Guid)TestDb.Crm(context).InsertCRMCampaign(new CRMCampaignDTO { Name = "CRM only", Ownerid = owner });

            // The local campaign had no CRM link; the sync is expected to create a CRM campaign
            // named after it and store its id on the local row.
            await _service.SyncronizeCampaings();
            Guid _linked = (await _service.GetAllCampaignsByTenantIdAsync(_tenantId)).Single().CRMCampaignId.Value;
            Assert.Equal("Local", TestDb.Crm(context).GetCRMCampaigncById(_linked).Name);

            // CRM campaigns without a local link are removed and linked ones kept, so the campaign
            // created only in the CRM disappears.
            await _service.DeleteCampaingsFromCRM();
            var _crmCampaigns = await TestDb.Crm(context).GetAllCRMCampaignsAsync();
            Assert.Contains(_crmCampaigns, x => x.Id == _linked);
            Assert.DoesNotContain(_crmCampaigns, x => x.Id == _crmOnly);
        }
    }
}
