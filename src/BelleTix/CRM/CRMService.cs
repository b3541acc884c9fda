/*
 * Wraps a Dynamics CRM organization service to create, update, read and delete leads, accounts,
 * contacts, campaigns and tasks, and to read the state and country lookup lists. Nearly every
 * method first checks CRMIsConnected, calls ConnectCRM when needed, and then puts either the web
 * proxy or the service proxy into the shared _orgService field before sending requests. Most read
 * methods dispose the client and clear the connected flag once their data is fetched, so the next
 * call reconnects; write methods leave the connection open. InsertCRMLeadAsync and
 * UpdateCRMLeadAsync drive the main flow: they resolve the account by email, then the contact,
 * then create or update a lead that references both.
 */
using ISOMSightRepositories.Users;
using IBelleTix;
using Microsoft.Crm.Sdk.Messages;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Query;
using Microsoft.Xrm.Tooling.Connector;
using SOMSightModels.CRM;
using SOMSightModels.Shared;
using SOMSightModels.Users;
using SOMSightModels.Utils;
using BelleTix.Utils;
using BelleTix.Utils.CRM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using AutoMapper;

namespace BelleTix.CRM
{
    /// <summary>
    /// Keeps one CrmServiceClient in a field and shares it across calls. Methods that run inside
    /// Task.Run may reach crmSvc and _orgService from different threads, and they all reassign
    /// _orgService on each call.
    /// </summary>
    public class CRMService : IBelleTix.ICRMServices
    {

        #region Atributos

        /// <summary>
        /// Current CRM client. ConnectCRM replaces it with a new instance, and several read methods
        /// dispose it. It is null until the first call that connects.
        /// </summary>
        private Microsoft.Xrm.Tooling.Connector.CrmServiceClient crmSvc;
        /// <summary>
        /// Backing flag for CRMIsConnected. ConnectCRM sets it to true, and every method that
        /// disposes crmSvc sets it back to false.
        /// </summary>
        private bool _CRMIsConnected;
        /// <summary>
        /// Service interface chosen from crmSvc on each call. It points at whichever proxy the
        /// client exposes, and each method reassigns it before using it.
        /// </summary>
        private IOrganizationService _orgService;

        #endregion Atributos

        #region Constructores
        /// <summary>
        /// Supplies the connection string that ConnectCRM passes to CrmServiceClient.
        /// </summary>
        private readonly ICRMProvider _CRMProvider;
        /// <summary>
        /// Used only by SyncronizeLeadsCRMtoSomsight, to look up local users whose user name equals
        /// a lead id.
        /// </summary>
        private readonly IUserRepository userRepository;
        /// <summary>
        /// Supplies the default CRM owner id. InsertCRMLeadAsync compares it with the owner of an
        /// existing lead.
        /// </summary>
        private readonly IConfigUtility configUtility;

        /// <summary>
        /// Stores the dependencies and starts in the disconnected state, so the first CRM call
        /// builds the client.
        /// </summary>
        public CRMService(ICRMProvider pCRMProvider, IUserRepository pUserRepository, IConfigUtility pConfigUtility)
        {
            _CRMProvider = pCRMProvider;
            // Sets the flag through the property; crmSvc is still null at this point.
            CRMIsConnected = false;
            this.userRepository = pUserRepository;
            this.configUtility = pConfigUtility;
            // ServicePointManager.SecurityProtocol is process-wide, so every HttpWebRequest-based
            // connection in the process uses TLS 1.2 from the moment the first instance is
            // constructed.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }


        /// <summary>
        /// True only when the flag is set and the client exposes at least one proxy. A client whose
        /// connection failed, so that it has neither proxy, therefore counts as disconnected, and
        /// the next call builds a new one.
        /// </summary>
        private bool CRMIsConnected
        {
            get
            {
                // Checked first so that crmSvc is not dereferenced while it is null or after it
                // has been disposed.
                if (!_CRMIsConnected)
                    return false;
                return crmSvc.OrganizationWebProxyClient != null || crmSvc.OrganizationServiceProxy != null;
            }
            set
            {
                _CRMIsConnected = value;
            }
        }

        /// <summary>
        /// Builds a new client from the provider's connection string and marks the service as
        /// connected. Whether the connection actually succeeded is checked later, through the proxy
        /// test in CRMIsConnected.
        /// </summary>
        private void ConnectCRM()
        {
            crmSvc = new CrmServiceClient(_CRMProvider.GetCRMconnectionStrings());
            CRMIsConnected = true;
        }

        #endregion Constructores

        #region Lead

        /// <summary>
        /// Synchronous lead creation. It writes the given account, contact and campaign ids as
        /// references without looking up or creating those records, and returns the new lead id
        /// from Create.
        /// </summary>
        public Guid? InsertCRMLead(CRMLeadDTO pCRMLeadDTO)
        {

            if (!CRMIsConnected)
            {
                ConnectCRM();
            }

            // Prefers the web proxy client and falls back to the older service proxy.
            _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

            Entity CRMLead = new Entity("lead");
            CRMLead["companyname"] = pCRMLeadDTO.CompanyName;
            CRMLead["firstname"] = pCRMLeadDTO.FirstName;
            CRMLead["lastname"] = pCRMLeadDTO.LastName;
            CRMLead["subject"] = pCRMLeadDTO.Subject;
            CRMLead["jobtitle"] = pCRMLeadDTO.JobTitle;
            CRMLead["telephone1"] = pCRMLeadDTO.Telephone;
            CRMLead["emailaddress1"] = pCRMLeadDTO.Email;
            CRMLead["address1_city"] = pCRMLeadDTO.City;
            // Country and state are written only when an id is present. An empty Guid leaves the
            // attribute out, so CRM applies its own default.
            if (pCRMLeadDTO.CountryId != Guid.Empty)
            {
                CRMLead["new_country"] = new EntityReference("new_country", pCRMLeadDTO.CountryId);
            }
            if (pCRMLeadDTO.StateId != Guid.Empty)
            {
                CRMLead["new_stateprovince"] = new EntityReference("new_state", pCRMLeadDTO.StateId);
            }
            // Contact, account and campaign lookups are sent as explicit nulls when their ids are
            // empty, which creates the lead with those links blank.
            CRMLead["parentcontactid"] = pCRMLeadDTO.ContactId != Guid.Empty ? new EntityReference("contact", pCRMLeadDTO.ContactId) : null;
            CRMLead["parentaccountid"] = pCRMLeadDTO.AccountId != Guid.Empty ? new EntityReference("account", pCRMLeadDTO.AccountId) : null;
            CRMLead["campaignid"] = pCRMLeadDTO.CampaignId != Guid.Empty ? new EntityReference("campaign", pCRMLeadDTO.CampaignId) : null;
            CRMLead["numberofemployees"] = pCRMLeadDTO.NumberOfEmployees;
            CRMLead["new_numberpc"] = pCRMLeadDTO.NumberOfPCs;
            // The owner is always sent as a team reference, so Ownerid must hold a team id.
            CRMLead["ownerid"] = new EntityReference("team", pCRMLeadDTO.Ownerid);
            //Crear el lead en CRM.

            return _orgService.Create(CRMLead);
        }

        /// <summary>
        /// Upserts account, contact and lead for one email. The account comes first so that its id
        /// is on the DTO before a new contact is created with it as parent customer. The lead is
        /// then either updated or created. Returns the lead id. The DTO's AccountId and ContactId
        /// are overwritten along the way.
        /// </summary>
        public async Task<Guid> InsertCRMLeadAsync(CRMLeadDTO pCRMLeadDTO)
        {
            return await Task.Run(async () =>
            {
                if (!CRMIsConnected)
                {
                    ConnectCRM();
                }

                // ValidEntityForEmail and the account and contact methods called below reassign
                // this field and reconnect on their own, so this assignment mainly serves the case
                // where none of them reconnects.
                _orgService = crmSvc.OrganizationWebProxyClient ?? crmSvc.OrganizationServiceProxy;

                // Exact-match lookup on emailaddress1. Guid.Empty means no account has that email
                // yet.
                Guid _CRMAccountGuid = await ValidEntityForEmail("account", "emailaddress1", pCRMLeadDTO.Email);

                if (_CRMAccountGuid == Guid.Empty)
                {
                    pCRMLeadDTO.AccountId = await InsertCRMAccount(pCRMLeadDTO);
                }
                else
                {
                    pCRMLeadDTO.AccountId = _CRMAccountGuid;
                    await UpdateCRMAccountAsync(pCRMLeadDTO);
                }                

                // Done after the account step, because InsertCRMContactAsync links the new contact
                // to the AccountId set above.
                Guid _CRMContactGuid = await ValidEntityForEmail("contact", "emailaddress1", pCRMLeadDTO.Email);

                if (_CRMContactGuid == Guid.Empty)
                {
                    pCRMLeadDTO.ContactId = await InsertCRMContactAsync(pCRMLeadDTO);
                }
                else
                {
                    pCRMLeadDTO.ContactId = _CRMContactGuid;
                    await UpdateCRMContactAsync(pCRMLeadDTO);
                }
                //Check Lead on CRM
                CRMLeadDTO _lead = await GetCRMLeadByEMailAsync(pCRMLeadDTO.Email);
                // GetCRMLeadByEMailAsync returns null when no lead matches, so _leadId falls back
                // to Guid.Empty.
                Guid _leadId = _lead != null ? _lead.Id : Guid.Empty;
                // An existing lead is reused only when its owner is the configured default owner.
                // For example, a lead owned by another team fails this test, and the code goes on
                // to create a second lead with the same email. The config value is parsed with new
                // Guid, which throws if it is not a Guid string.
                if (_leadId != Guid.Empty && _lead.Ownerid == new Guid(this.configUtility.GetDefaultCrmOwnerId()))
                {
                    pCRMLeadDTO.Id = _leadId;
                    // Passes false, so the status attribute of the existing lead is left as it is.
                    await UpdateCRMLeadAsync(pCRMLeadDTO, false);
                    return _leadId;
                }


                // GetCRMLeadByEMailAsync disposes the client and clears the flag before returning,
                // so the code must reconnect here before calling Create.
                if (!CRMIsConnected)
                { ConnectCRM(); }
                _orgService = crmSvc.OrganizationWebProxyClient ?? crmSvc.OrganizationServiceProxy;
                // Same mapping as the synchronous InsertCRMLead, plus tenant, social profile and
                // extra email fields.
                Entity CRMLead = new Entity("lead");
                                                
                CRMLead["companyname"] = pCRMLeadDTO.CompanyName;
                CRMLead["firstname"] = pCRMLeadDTO.FirstName;
                CRMLead["lastname"] = pCRMLeadDTO.LastName;
                CRMLead["subject"] = pCRMLeadDTO.Subject;
                CRMLead["jobtitle"] = pCRMLeadDTO.JobTitle;
                CRMLead["telephone1"] = pCRMLeadDTO.Telephone;
                CRMLead["emailaddress1"] = pCRMLeadDTO.Email;
                CRMLead["address1_city"] = pCRMLeadDTO.City;
                CRMLead["new_tenant"] = pCRMLeadDTO.TenantName;
                CRMLead["new_linkedinprofile"] = pCRMLeadDTO.Linkedin;
                CRMLead["new_facebookprofile"] = pCRMLeadDTO.Facebook;
                CRMLead["new_instagramprofile"] = pCRMLeadDTO.Instagram;
                CRMLead["new_youtubeprofile"] = pCRMLeadDTO.Youtube;
                CRMLead["new_twitterprofile"] = pCRMLeadDTO.Twitter;
                // PersonalMail1 to PersonalMail3 go to emailaddress2, emailaddress3 and
                // new_emailaddress4. emailaddress1 keeps the primary email that was used for
                // matching.
                CRMLead["emailaddress2"] = pCRMLeadDTO.PersonalMail1;
                CRMLead["emailaddress3"] = pCRMLeadDTO.PersonalMail2;
                CRMLead["new_emailaddress4"] = pCRMLeadDTO.PersonalMail3;

                if (pCRMLeadDTO.CountryId != Guid.Empty)
                {
                    CRMLead["new_country"] = new EntityReference("new_country", pCRMLeadDTO.CountryId);
                }
                if (pCRMLeadDTO.StateId != Guid.Empty)
                {
                    CRMLead["new_stateprovince"] = new EntityReference("new_state", pCRMLeadDTO.StateId);
                }
                CRMLead["parentcontactid"] = pCRMLeadDTO.ContactId != Guid.Empty ? new EntityReference("contact", pCRMLeadDTO.ContactId) : null;
                CRMLead["parentaccountid"] = pCRMLeadDTO.AccountId != Guid.Empty ? new EntityReference("account", pCRMLeadDTO.AccountId) : null;
                CRMLead["campaignid"] = pCRMLeadDTO.CampaignId != Guid.Empty ? new EntityReference("campaign", pCRMLeadDTO.CampaignId) : null;
                CRMLead["numberofemployees"] = pCRMLeadDTO.NumberOfEmployees;
                CRMLead["new_numberpc"] = pCRMLeadDTO.NumberOfPCs;
                CRMLead["ownerid"] = new EntityReference("team", pCRMLeadDTO.Ownerid);
                // A newly created lead always starts with the Registrado status in the shared
                // status option set.
                CRMLead[SOMSightModels.Shared.SharedConst.CRM_SOMSIGHT_STATUS] = new OptionSetValue((int)CRMSOMSightStatusCode.Registrado);
                //Crear el lead en CRM.

                return _orgService.Create(CRMLead);

            });

        }
        /// <summary>
        /// Updates an existing lead by Id. It first re-resolves the account and contact by email,
        /// the same way InsertCRMLeadAsync does, then sends a partial Update that holds the mapped
        /// fields. The status is written only when updateStatus is true.
        /// </summary>
        public async Task UpdateCRMLeadAsync(CRMLeadDTO pCRMLeadDTO, bool updateStatus = false)
        {
            await Task.Run(async () =>
            {
                if (!CRMIsConnected)
                {
                    ConnectCRM();
                }

                // GetCRMLeadById disposes the client before returning, so the lookups below
                // reconnect. It also throws if no lead has this Id, which stops the update before
                // any account or contact is written.
                var oldCrmContac= this.GetCRMLeadById(pCRMLeadDTO.Id);
                pCRMLeadDTO.AccountId = oldCrmContac.AccountId;
                pCRMLeadDTO.ContactId = oldCrmContac.ContactId;

                // The account is resolved before the contact so that the contact's parent account
                // reference uses the resolved id.
                Guid _CRMAccountGuid = await ValidEntityForEmail("account", "emailaddress1", pCRMLeadDTO.Email);

                if (_CRMAccountGuid == Guid.Empty)
                {
                    pCRMLeadDTO.AccountId = await InsertCRMAccount(pCRMLeadDTO);
                }
                else
                {
                    pCRMLeadDTO.AccountId = _CRMAccountGuid;
                    await UpdateCRMAccountAsync(pCRMLeadDTO);
                }

                Guid _CRMContactGuid = await ValidEntityForEmail("contact", "emailaddress1", pCRMLeadDTO.Email);

                if (_CRMContactGuid == Guid.Empty)
                {
                    pCRMLeadDTO.ContactId = await InsertCRMContactAsync(pCRMLeadDTO);
                }
                else
                {
                    pCRMLeadDTO.ContactId = _CRMContactGuid;
                    await UpdateCRMContactAsync(pCRMLeadDTO);
                }

                // The client may have been disposed and rebuilt by the calls above, so the service
                // reference is taken again just before Update.
                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

                Entity CRMLead = new Entity("lead");
                // Setting the primary key attribute tells Update which lead to change. Attributes
                // not set on this Entity keep their stored values; emailaddress1 and ownerid, for
                // instance, are not sent.
                CRMLead["leadid"] = pCRMLeadDTO.Id;
                CRMLead["companyname"] = pCRMLeadDTO.CompanyName;
                CRMLead["firstname"] = pCRMLeadDTO.FirstName;
                CRMLead["lastname"] = pCRMLeadDTO.LastName;
                CRMLead["subject"] = pCRMLeadDTO.Subject;
                CRMLead["jobtitle"] = pCRMLeadDTO.JobTitle;
                CRMLead["telephone1"] = pCRMLeadDTO.Telephone;
                CRMLead["address1_city"] = pCRMLeadDTO.City;
                // Unlike the insert path, an empty country or state id is sent as null, which
                // clears the lookup on the stored lead.
                if (pCRMLeadDTO.CountryId != Guid.Empty)
                {
                    CRMLead["new_country"] = new EntityReference("new_country", pCRMLeadDTO.CountryId);
                }
                else { CRMLead["new_country"] = null; }            
                if (pCRMLeadDTO.StateId != Guid.Empty)
                {
                    CRMLead["new_stateprovince"] = new EntityReference("new_state", pCRMLeadDTO.StateId);
                }
                else { CRMLead["new_stateprovince"] = null; }       
                CRMLead["parentcontactid"] = pCRMLeadDTO.ContactId != Guid.Empty ? new EntityReference("contact", pCRMLeadDTO.ContactId) : null;
                CRMLead["parentaccountid"] = pCRMLeadDTO.AccountId != Guid.Empty ? new EntityReference("account", pCRMLeadDTO.AccountId) : null;

                CRMLead["campaignid"] = pCRMLeadDTO.CampaignId != Guid.Empty ? new EntityReference("campaign", pCRMLeadDTO.CampaignId) : null;
                CRMLead["numberofemployees"] = pCRMLeadDTO.NumberOfEmployees;
                CRMLead["new_numberpc"] = pCRMLeadDTO.NumberOfPCs;

                CRMLead["new_linkedinprofile"] = pCRMLeadDTO.Linkedin;
                CRMLead["new_facebookprofile"] = pCRMLeadDTO.Facebook;
                CRMLead["new_instagramprofile"] = pCRMLeadDTO.Instagram;
                CRMLead["new_youtubeprofile"] = pCRMLeadDTO.Youtube;
                CRMLead["new_twitterprofile"] = pCRMLeadDTO.Twitter;
                CRMLead["emailaddress2"] = pCRMLeadDTO.PersonalMail1;
                CRMLead["emailaddress3"] = pCRMLeadDTO.PersonalMail2;
                CRMLead["new_emailaddress4"] = pCRMLeadDTO.PersonalMail3;

                // Lets a caller reset the status to Registrado as part of a full update.
                if (updateStatus)
                {
                    CRMLead[SOMSightModels.Shared.SharedConst.CRM_SOMSIGHT_STATUS] = new OptionSetValue((int)CRMSOMSightStatusCode.Registrado);
                }

                //Actualiza el lead en CRM.
                _orgService.Update(CRMLead);

            });

        }
        /// <summary>
        /// Sparse update that sends only the lead key and the status option, leaving every other
        /// attribute of the lead untouched.
        /// </summary>
        public async Task UpdateCRMLeadStatusReasonAsync(Guid pLeadId, CRMSOMSightStatusCode pStatusCode)
        {
            await Task.Run(() =>
            {                
                if (!CRMIsConnected)
                {
                    ConnectCRM();
                }

                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

                Entity CRMLead = new Entity("lead");
                CRMLead["leadid"] = pLeadId;
                // The enum's integer value is written as the option value, so the enum members
                // must match the option set values defined in CRM.
                CRMLead[SOMSightModels.Shared.SharedConst.CRM_SOMSIGHT_STATUS] = new OptionSetValue((int)pStatusCode);
                _orgService.Update(CRMLead);

            });

        }

        /// <summary>
        /// Deletes the contact, then the account, then the lead. It has no awaits, so it runs
        /// synchronously on the caller's thread. Empty contact or account ids are skipped, but the
        /// lead delete always runs and fails if pLead.Id does not exist.
        /// </summary>
        public async Task DeleteCRMLead(CRMLeadDTO pLead)
        {
            if (!CRMIsConnected)
            {
                ConnectCRM();
            }

            _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

            if (pLead.ContactId != Guid.Empty)
                _orgService.Delete("contact", pLead.ContactId);// Delete Contact

            if (pLead.AccountId != Guid.Empty)
                _orgService.Delete("account", pLead.AccountId);// Delete Account

            _orgService.Delete("lead", pLead.Id);// Delete Lead

        }
        /// <summary>
        /// Creates a task linked to a lead and then assigns it to a team. Two calls are needed
        /// because the assign request needs the id returned by Create.
        /// </summary>
        public async Task InsertCRMActivityAsync(CRMTask pCRMTaskDTO)
        {

            await Task.Run(() =>
            {
                if (!CRMIsConnected)
                {
                    ConnectCRM();
                }

                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

                Entity _task = new Entity("task");
                _task["subject"] = pCRMTaskDTO.Subject;
                _task["description"] = pCRMTaskDTO.Description;
                // Creates the task with priority option value 1.
                _task["prioritycode"] = new OptionSetValue(1);
                // regardingobjectid ties the task to the lead, so it appears in that lead's
                // activities.
                _task["regardingobjectid"] = new EntityReference("lead", pCRMTaskDTO.LeadId);

                var validTaskId = _orgService.Create(_task);

                AssignRequest request = new AssignRequest
                {
                    Assignee = new EntityReference("team", pCRMTaskDTO.OwnerId),
                    Target = new EntityReference("task", validTaskId)
                };

                // Moves ownership of the created task to the team given in OwnerId.
                _orgService.Execute(request);

            });
        }

        /// <summary>
        /// Builds the expected password from the stored lead's counts and requires an exact,
        /// case-sensitive match on both email and password. For example, 50 employees and 10 PCs
        /// give "#50$10*"; with no employee count and 10 PCs it becomes "#$10*". GetCRMLeadById
        /// throws when the lead does not exist.
        /// </summary>
        public bool ValidateLeadIdPassword(Guid pIdLead, string pEmail, string pPassword)
        {
            var lead = GetCRMLeadById(pIdLead);
            string employees = lead.NumberOfEmployees.HasValue ? lead.NumberOfEmployees.ToString() : string.Empty;
            string pcs = lead.NumberOfPCs.HasValue ? lead.NumberOfPCs.ToString() : string.Empty;
            string expectedPassword = "#" + employees + "$" + pcs + "*";
            return lead.Email == pEmail && expectedPassword == pPassword;
        }

        #endregion Lead 

        #region Account

        /// <summary>
        /// Creates an account from lead data, owned by the team in Ownerid, and returns the new
        /// account id.
        /// </summary>
        public async Task<Guid> InsertCRMAccount(CRMLeadDTO account)
        {
            return await Task.Run(() =>
            {
                // Not read; the id returned by Create is what comes back.
                Guid accountId = Guid.Empty;
                if (!CRMIsConnected)
                {
                    ConnectCRM();
                }

                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;
                var entity = new Entity("account");
                entity["name"] = account.CompanyName;
                entity["address1_city"] = account.City;
                entity["numberofemployees"] = account.NumberOfEmployees;
                // new_numberpcs is a text field here. A null NumberOfPCs becomes "", because
                // Nullable.ToString returns an empty string when there is no value.
                entity["new_numberpcs"] = account.NumberOfPCs.ToString();
                entity["new_jobtitle"] = account.JobTitle;
                entity["address1_telephone1"] = account.Telephone;
                // The same phone value goes into both the address phone and the main phone.
                entity["telephone1"] = account.Telephone;
                entity["emailaddress1"] = account.Email;
                entity["ownerid"] = new EntityReference("team", account.Ownerid);
                // Country and state are added only when their ids are set; otherwise they are left
                // out of the create.
                if (account.CountryId != Guid.Empty)
                {
                    entity["new_country"] = new EntityReference("new_country", account.CountryId);
                }
                if (account.StateId != Guid.Empty)
                {
                    entity["new_state"] = new EntityReference("new_state", account.StateId);
                }
                return _orgService.Create(entity);
            });
        }
        /// <summary>
        /// Partial update of the account in AccountId. ownerid is not sent, so the account keeps
        /// its owner, and an empty country or state id leaves the stored lookup as it is.
        /// </summary>
        public async Task UpdateCRMAccountAsync(CRMLeadDTO account)
        {
            await Task.Run(() =>
            {
                if (!CRMIsConnected)
                {
                    ConnectCRM();
                }

                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;
                var entity = new Entity("account");
                // The primary key attribute selects which account Update changes.
                entity["accountid"] = account.AccountId;
                entity["name"] = account.CompanyName;
                entity["address1_city"] = account.City;
                entity["numberofemployees"] = account.NumberOfEmployees;
                entity["new_numberpcs"] = account.NumberOfPCs.ToString();
                entity["new_jobtitle"] = account.JobTitle;
                entity["address1_telephone1"] = account.Telephone;
                entity["telephone1"] = account.Telephone;
                entity["emailaddress1"] = account.Email;
                if (account.CountryId != Guid.Empty)
                {
                    entity["new_country"] = new EntityReference("new_country", account.CountryId);
                }
                if (account.StateId != Guid.Empty)
                {
                    entity["new_state"] = new EntityReference("new_state", account.StateId);
                }
                _orgService.Update(entity);
            });
        }

        #endregion Account

        #region Contact        

        /// <summary>
        /// Retrieves one contact with all columns and maps it to a DTO. The client is disposed
        /// right after retrieval, so the next call reconnects.
        /// </summary>
        public CRMContactDTO GetCRMContactById(Guid IdContact)
        {
            if (!CRMIsConnected)
            {
                ConnectCRM();
            }

            Contact _contact;
            _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

            // Retrieve throws when no contact has this id, so nothing below runs in that case.
            _contact = (Contact)_orgService.Retrieve("contact", IdContact, new ColumnSet(true));
            // Disposal happens before mapping; the mapping reads only the already-retrieved
            // _contact object.
            crmSvc.Dispose();
            CRMIsConnected = false;
            // A missing preferred contact method is mapped to 0.
            return new CRMContactDTO
            {
                Id = _contact.Id,
                FirstName = _contact.FirstName,
                LastName = _contact.LastName,
                JobTitle = _contact.JobTitle,
                EMailAddress1 = _contact.EMailAddress1,
                Telephone1 = _contact.Telephone1,
                MobilePhone = _contact.MobilePhone,
                Fax = _contact.Fax,
                PreferredContactMethodCode = _contact.PreferredContactMethodCode != null ? _contact.PreferredContactMethodCode.Value : 0,
                Address1_Country = _contact.Address1_Country,
                Address1_City = _contact.Address1_City

            };
        }

        /// <summary>
        /// Creates a contact owned by the team in Ownerid, with the account in AccountId as parent
        /// customer, and returns the new contact id.
        /// </summary>
        public async Task<Guid> InsertCRMContactAsync(CRMLeadDTO pCRMContactDTO)
        {
            return await Task.Run(()=>
            {
                // Not read; the result of Create is returned directly.
                Guid idCrmContact = Guid.Empty;

                if (!CRMIsConnected)
                {
                    ConnectCRM();
                }

                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

                var contact = new Entity("contact");
                contact["firstname"] = pCRMContactDTO.FirstName;
                contact["lastname"] = pCRMContactDTO.LastName;
                contact["jobtitle"] = pCRMContactDTO.JobTitle;
                contact["emailaddress1"] = pCRMContactDTO.Email;
                contact["telephone1"] = pCRMContactDTO.Telephone;
                // The parent customer reference is built from AccountId even when it is empty, so
                // callers set AccountId first, as the lead upsert methods do.
                contact["parentcustomerid"] = new EntityReference("account", pCRMContactDTO.AccountId);
                contact["ownerid"] = new EntityReference("team", pCRMContactDTO.Ownerid);

                return _orgService.Create(contact);
            });


        }

        /// <summary>
        /// Partial update of the contact in ContactId. Name, job title, email, phone and parent
        /// account are overwritten, and the owner is left unchanged.
        /// </summary>
        public async Task UpdateCRMContactAsync(CRMLeadDTO pCRMContactDTO)
        {
            await Task.Run(() =>
            {
                if (!CRMIsConnected)
                {
                    ConnectCRM();
                }

                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

                Entity entity = new Entity("contact");
                entity["contactid"] = pCRMContactDTO.ContactId;
                entity["firstname"] = pCRMContactDTO.FirstName;
                entity["lastname"] = pCRMContactDTO.LastName;
                entity["jobtitle"] = pCRMContactDTO.JobTitle;
                entity["emailaddress1"] = pCRMContactDTO.Email;
                entity["telephone1"] = pCRMContactDTO.Telephone;
                // Re-points the contact at the account in AccountId, which keeps it linked to the
                // account resolved by the same upsert.
                entity["parentcustomerid"] = new EntityReference("account", pCRMContactDTO.AccountId);
                _orgService.Update(entity);
            });

        }

        #endregion Contact


        #region Campaign

        /// <summary>
        /// Retrieves every campaign with all columns and returns their ids and names. An empty
        /// result gives an empty list.
        /// </summary>
        public async Task<IEnumerable<CRMCampaignDTO>> GetAllCRMCampaignsAsync()
        {
            return await Task.Run(() =>
            {
                var _campaign = new List<CRMCampaignDTO>();
                if (!CRMIsConnected)
                {
                    ConnectCRM();
                }

                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

                var campaignQuery = new QueryExpression("campaign");
                campaignQuery.ColumnSet = new ColumnSet { AllColumns = true };
                // Entities is materialised before the client is disposed, so the loop below works
                // on data already in memory.
                var campaignEntity = _orgService.RetrieveMultiple(campaignQuery).Entities;

                crmSvc.Dispose();
                CRMIsConnected = false;

                // Each entity is cast to the Campaign type while the loop iterates.
                foreach (Campaign campaign in campaignEntity)
                {
                    _campaign.Add(new CRMCampaignDTO
                    {
                        Id = campaign.Id,
                        Name = campaign.Name
                    });
                }

                return _campaign;
            });

        }

        /// <summary>
        /// Retrieves one campaign by id. Unlike the other read methods, it does not dispose the
        /// client, so the connection stays open for the next call. Retrieve throws if no campaign
        /// has that id.
        /// </summary>
        public CRMCampaignDTO GetCRMCampaigncById(Guid IdCampaign)
        {
            if (!CRMIsConnected)
            {
                ConnectCRM();
            }

            Campaign campaign;
            _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

            campaign = (Campaign)_orgService.Retrieve("campaign", IdCampaign, new ColumnSet(true));


            return new CRMCampaignDTO
            {
                Id = campaign.Id,
                Name = campaign.Name,
                ActualStart = campaign.ActualStart,
                ActualEnd = campaign.ActualEnd,
                ProposedStart = campaign.ProposedStart,
                ProposedEnd = campaign.ProposedEnd,
                ExpectedResponse = campaign.ExpectedResponse
            };
        }



        /// <summary>
        /// Creates a campaign owned by the team in Ownerid and returns its id. Create throws on
        /// failure, so whenever this method returns, the result holds the new id.
        /// </summary>
        public Guid? InsertCRMCampaign(CRMCampaignDTO pCRMContactDTO)
        {
            Guid? idCrmContact = null;

            if (!CRMIsConnected)
            {
                ConnectCRM();
            }

            _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

            var campaign = new Campaign
            {
                Name = pCRMContactDTO.Name,
                ActualStart = pCRMContactDTO.ActualStart,
                ActualEnd = pCRMContactDTO.ActualEnd,
                ProposedStart = pCRMContactDTO.ProposedStart,
                ProposedEnd = pCRMContactDTO.ProposedEnd,
                ExpectedResponse = pCRMContactDTO.ExpectedResponse,
                OwnerId = new EntityReference("team", pCRMContactDTO.Ownerid)
            };
            // The catch only rethrows, so any error from Create reaches the caller unchanged.
            try
            {
                idCrmContact = _orgService.Create(campaign);
            }
            catch (Exception)
            {
                throw;
            }

            return idCrmContact;

        }
        /// <summary>
        /// Partial update that changes only the name and the owning team of the campaign in Id.
        /// </summary>
        public void UpdateCRMCampaign(CRMCampaignDTO pCRMCampaignDTO)
        {

            if (!CRMIsConnected)
            {
                ConnectCRM();
            }

            _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;


            Entity entity = new Entity("campaign");
            // The primary key attribute selects the campaign to update.
            entity["campaignid"] = pCRMCampaignDTO.Id;
            entity["name"] = pCRMCampaignDTO.Name;
            entity["ownerid"] = new EntityReference("team", pCRMCampaignDTO.Ownerid);

            try
            {
                _orgService.Update(entity);
            }
            catch (Exception)
            {

                throw;
            }


        }


        #endregion Campaign

        #region Misceláneos

        /// <summary>
        /// Reads every new_state record and keeps only states that have a country lookup, returning
        /// each one with its country id and name.
        /// </summary>
        public async Task<IEnumerable<CRMStateDTO>> GetAllCRMStatesAsync()
        {
            return await Task.Run(()=>
            {
                var _states = new List<CRMStateDTO>();
                if (!CRMIsConnected)
                {
                    ConnectCRM();
                }
                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;
                var statesQuery = new QueryExpression
                {
                    EntityName = "new_state",
                    ColumnSet = new ColumnSet
                    {
                        AllColumns = true
                    }
                };
                // The results are held in memory before the client is disposed on the next lines.
                var statesEntity = _orgService.RetrieveMultiple(statesQuery).Entities;

                crmSvc.Dispose();
                CRMIsConnected = false;

                foreach (Entity state in statesEntity)
                {

                    // FormattedValues holds a key for new_countryid only when that lookup has a
                    // value, so states with no country are skipped. That also prevents the cast
                    // below from failing on a missing attribute.
                    if (state.FormattedValues.Keys.Contains("new_countryid"))
                    {
                        var refCountry = (EntityReference)state["new_countryid"];
                        // The state id and name are read by indexing the entity, which throws if
                        // either attribute is missing from a record.
                        _states.Add(new CRMStateDTO
                        {
                            StateId = new Guid(state["new_stateid"].ToString()),
                            Name = state["new_name"].ToString(),
                            CountryId = refCountry.Id,
                            CountryName = refCountry.Name
                        });
                    }


                }
                return _states;
            });
            
        }

        /// <summary>
        /// Reads every new_country record and returns its id and name. CountryCode holds the
        /// record's Guid, not a code string.
        /// </summary>
        public async Task<IEnumerable<CRMCountryDTO>> GetAllCRMCountriesAsync()
        {
            return await Task.Run(() => {
                var _countries = new List<CRMCountryDTO>();
                if (!CRMIsConnected)
                {
                    ConnectCRM();
                }
                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;
                var countriesQuery = new QueryExpression
                {
                    EntityName = "new_country",
                    ColumnSet = new ColumnSet
                    {
                        AllColumns = true
                    }
                };
                // The results are held in memory before the client is disposed on the next lines.
                var countriesEntity = _orgService.RetrieveMultiple(countriesQuery).Entities;

                crmSvc.Dispose();
                CRMIsConnected = false;

                foreach (Entity country in countriesEntity)
                {
                    // The id is parsed back from the string form of the attribute, so a missing
                    // new_countryid or new_name throws.
                    _countries.Add(new CRMCountryDTO
                    {
                        CountryCode = new Guid(country["new_countryid"].ToString()),
                        CountryName = country["new_name"].ToString()
                    });
                }

                return _countries;
            });
            
        }

        /// <summary>
        /// Finds the first lead whose primary email exactly equals eMail and maps it, with its
        /// lookups, to a DTO. Returns null when none matches. Unlike GetCRMLeadById it also fills
        /// Ownerid, which InsertCRMLeadAsync compares with the default owner.
        /// </summary>
        public async Task<CRMLeadDTO> GetCRMLeadByEMailAsync(string eMail)
        {
            return await Task.Run(()=> {
                CRMLeadDTO _lead = null;

                if (!CRMIsConnected)
                {
                    ConnectCRM();
                }

                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

                var queryExpression = new QueryExpression("lead");
                queryExpression.ColumnSet = new ColumnSet { AllColumns = true };
                queryExpression.Criteria = new FilterExpression();
                queryExpression.Criteria.AddCondition("emailaddress1", ConditionOperator.Equal, eMail);

                // When several leads share the email, the first one RetrieveMultiple returns is
                // used.
                var entitatePrincipala = (Lead)_orgService.RetrieveMultiple(queryExpression).Entities.ToList().FirstOrDefault();

                // The client is disposed here in all cases, so callers that go on making CRM calls
                // reconnect.
                crmSvc.Dispose();
                CRMIsConnected = false;

                if (entitatePrincipala != null)
                {
                    _lead = new CRMLeadDTO

                    {
                        Id = entitatePrincipala.Id,
                        CompanyName = entitatePrincipala.CompanyName,
                        FirstName = entitatePrincipala.FirstName,
                        LastName = entitatePrincipala.LastName,
                        Subject = entitatePrincipala.Subject,
                        JobTitle = entitatePrincipala.JobTitle,
                        Telephone = entitatePrincipala.Telephone1,
                        Email = entitatePrincipala.EMailAddress1,
                        City = entitatePrincipala.AddressCity,
                        NumberOfEmployees = entitatePrincipala.NumberOfEmployees,
                        NumberOfPCs = entitatePrincipala.NumberOfPCs
                    };

                    // Each lookup is copied only when it is set, so missing links keep the DTO's
                    // default values, such as Guid.Empty.
                    if (entitatePrincipala.NewCountry != null)
                    {
                        var newCountry = entitatePrincipala.NewCountry;
                        _lead.CountryId = newCountry.Id;
                        _lead.CountryName = newCountry.Name;
                    }

                    if (entitatePrincipala.NewStateprovince != null)
                    {
                        var newStateProvince = entitatePrincipala.NewStateprovince;
                        _lead.StateId = newStateProvince.Id;
                        _lead.StateName = newStateProvince.Name;
                    }

                    if (entitatePrincipala.CampaignId != null)
                    {
                        var campaignEntity = entitatePrincipala.CampaignId;
                        _lead.CampaignId = campaignEntity.Id;
                        _lead.CampaignName = campaignEntity.Name;
                    }

                    if (entitatePrincipala.ParentContactId != null)
                    {
                        var parentContactEntity = entitatePrincipala.ParentContactId;
                        _lead.ContactId = parentContactEntity.Id;
                        _lead.ContactName = parentContactEntity.Name;
                    }
                    if (entitatePrincipala.ParentAccountId != null)
                    {
                        var parentAccountReference = entitatePrincipala.ParentAccountId;
                        _lead.AccountId = parentAccountReference.Id;
                    }

                    // Ownerid is filled only in this method; the lead upsert depends on it when
                    // deciding whether to reuse a lead.
                    if (entitatePrincipala.OwnerId != null)
                    {
                        var ownerAccountReference = entitatePrincipala.OwnerId;
                        _lead.Ownerid = ownerAccountReference.Id;
                    }

                    // The consultant is a system user. Its details need a second request, and the
                    // client was already disposed above.
                    if (entitatePrincipala.NewConsultant != null)
                    {
                        var consultantEntity = entitatePrincipala.NewConsultant;
                        _lead.ConsultantId = consultantEntity.Id;
                        _lead.ConsultantName = consultantEntity.Name;

                        // Reconnects because the client was disposed right after the lead query.
                        if (!CRMIsConnected)
                        { ConnectCRM(); }
                        _orgService = crmSvc.OrganizationWebProxyClient ?? crmSvc.OrganizationServiceProxy;
                        // Retrieve throws when no system user has this id; in that case the
                        // disposal on the next line does not run.
                        var sytemUser = (SystemUser)_orgService.Retrieve("systemuser", consultantEntity.Id, new ColumnSet(true));
                        crmSvc.Dispose();
                        CRMIsConnected = false;

                        if (sytemUser != null)
                        {
                            _lead.MicrosoftConsultantPhoneNumber = sytemUser.Address1_Telephone2;
                            _lead.MicrosoftConsultantEmail = sytemUser.PersonalEMailAddress;
                            // Copies the consultant's job title into the DTO's Tittle property.
                            _lead.Tittle = sytemUser.JobTitle;
                        }
                    }

                }

                return _lead;
            });
            
        }

        /// <summary>
        /// Retrieves one lead by id and maps it and its lookups to a DTO, like
        /// GetCRMLeadByEMailAsync but without Ownerid. Retrieve throws for an unknown id, so the
        /// null check below does not catch that case.
        /// </summary>
        public CRMLeadDTO GetCRMLeadById(Guid IdLead)
        {
            CRMLeadDTO _lead = null;

            if (!CRMIsConnected)
            {
                ConnectCRM();
            }

            _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

            var entitatePrincipala = (Lead)_orgService.Retrieve("lead", IdLead, new ColumnSet(true));

            // The client is disposed before mapping. Callers such as UpdateCRMLeadAsync reconnect
            // on their next CRM call.
            crmSvc.Dispose();
            CRMIsConnected = false;

            if (entitatePrincipala != null)
            {
                _lead = new CRMLeadDTO

                {
                    Id = new Guid(entitatePrincipala["leadid"].ToString()),
                    CompanyName = entitatePrincipala.CompanyName,
                    FirstName = entitatePrincipala.FirstName,
                    LastName = entitatePrincipala.LastName,
                    Subject = entitatePrincipala.Subject,
                    JobTitle = entitatePrincipala.JobTitle,
                    Telephone = entitatePrincipala.Telephone1,
                    Email = entitatePrincipala.EMailAddress1,
                    City = entitatePrincipala.AddressCity,
                    NumberOfEmployees = entitatePrincipala.NumberOfEmployees,
                    NumberOfPCs = entitatePrincipala.NumberOfPCs
                };



                if (entitatePrincipala.NewCountry != null)
                {
                    var newCountry = entitatePrincipala.NewCountry;
                    _lead.CountryId = newCountry.Id;
                    _lead.CountryName = newCountry.Name;
                }

                if (entitatePrincipala.NewStateprovince != null)
                {
                    var newStateProvince = entitatePrincipala.NewStateprovince;
                    _lead.StateId = newStateProvince.Id;
                    _lead.StateName = newStateProvince.Name;
                }

                if (entitatePrincipala.CampaignId != null)
                {
                    var campaignEntity = entitatePrincipala.CampaignId;
                    _lead.CampaignId = campaignEntity.Id;
                    _lead.CampaignName = campaignEntity.Name;
                }

                if (entitatePrincipala.ParentContactId != null)
                {
                    var parentContactEntity = entitatePrincipala.ParentContactId;
                    _lead.ContactId = parentContactEntity.Id;
                    _lead.ContactName = parentContactEntity.Name;
                }
                if (entitatePrincipala.ParentAccountId != null)
                {
                    var parentAccountReference = entitatePrincipala.ParentAccountId;
                    _lead.AccountId = parentAccountReference.Id;
                }

                // Same consultant lookup as in GetCRMLeadByEMailAsync, with its own reconnect,
                // since the client was disposed above.
                if (entitatePrincipala.NewConsultant != null)
                {
                    var consultantEntity = entitatePrincipala.NewConsultant;
                    _lead.ConsultantId = consultantEntity.Id;
                    _lead.ConsultantName = consultantEntity.Name;

                    if (!CRMIsConnected)
                    { ConnectCRM(); }
                    _orgService = crmSvc.OrganizationWebProxyClient ?? crmSvc.OrganizationServiceProxy;
                    var sytemUser = (SystemUser)_orgService.Retrieve("systemuser", consultantEntity.Id, new ColumnSet(true));
                    crmSvc.Dispose();
                    CRMIsConnected = false;

                    if (sytemUser != null)
                    {
                        _lead.MicrosoftConsultantPhoneNumber = sytemUser.Address1_Telephone2;
                        _lead.MicrosoftConsultantEmail = sytemUser.PersonalEMailAddress;
                        _lead.Tittle = sytemUser.JobTitle;
                    }
                }
            }

            return _lead;
        }

        /// <summary>
        /// Generic delete by logical name. An empty id is skipped without error, and any other id
        /// must exist or Delete throws.
        /// </summary>
        public void DeleteEntity(string pEntityName, Guid pEntityId)
        {
            if (!CRMIsConnected)
            {
                ConnectCRM();
            }

            _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

            if (pEntityId != Guid.Empty)
                _orgService.Delete(pEntityName, pEntityId);
        }

        /// <summary>
        /// Returns the id of the first pEntity record whose pColumn exactly equals pEmailValue, or
        /// Guid.Empty when none matches. It does not dispose the client, so the calls that follow
        /// in the upsert reuse the open connection.
        /// </summary>
        public async Task<Guid> ValidEntityForEmail(string pEntity, string pColumn, string pEmailValue)
        {
            return await Task.Run(()=>
            {
                var _crmEntityGuid = Guid.Empty;
                Entity _CRMLead = null;

                if (!CRMIsConnected)
                {
                    ConnectCRM();
                }

                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

                var queryExpression = new QueryExpression(pEntity);
                queryExpression.ColumnSet = new ColumnSet { AllColumns = true };
                queryExpression.Criteria = new FilterExpression();
                // An equality condition, so the match follows the comparison rules of the CRM
                // column.
                queryExpression.Criteria.AddCondition(pColumn, ConditionOperator.Equal, pEmailValue);

                var _entity = _orgService.RetrieveMultiple(queryExpression).Entities;

                // An empty result leaves _CRMLead null, and the method returns Guid.Empty.
                if (_entity != null && _entity.Count > 0)
                {
                    _CRMLead = _entity.ToList().FirstOrDefault();
                }

                if (_CRMLead != null)
                {
                    _crmEntityGuid = _CRMLead.Id;                
                }

                return _crmEntityGuid;
            });            
            
        }

        /// <summary>
        /// Removes CRM leads that have no matching local user. For each lead it looks up a user
        /// whose user name is the lead id in string form. When the mapped user is null, it deletes
        /// the lead together with its parent contact and account.
        /// </summary>
        public async Task SyncronizeLeadsCRMtoSomsight()
        {
            if (!CRMIsConnected)
            { ConnectCRM(); }

            _orgService = this.crmSvc.OrganizationWebProxyClient != null ? this.crmSvc.OrganizationWebProxyClient : this.crmSvc.OrganizationServiceProxy;

            // Only four columns are requested, because the loop needs just the key, the two parent
            // links and the first name.
            QueryExpression queryExpression = new QueryExpression()
            {
                EntityName = "lead",
                ColumnSet = new ColumnSet("leadid", "parentcontactid", "parentaccountid", "firstname")
            };

            var leads = this._orgService.RetrieveMultiple(queryExpression).Entities.ToList();

            foreach (var lead in leads)
            {
                // Awaits one repository call per lead, so the leads are handled one after another.
                if (Mapper.Map<User, UserDTO>(await this.userRepository.GetUsersByUserNameAsync(((Lead)lead).Id.ToString())) == null)
                {
                    var parentContactId = ((Lead)lead).ParentContactId;
                    var parentAccountId = ((Lead)lead).ParentAccountId;
                    CRMLeadDTO crmLeadDto = new CRMLeadDTO();
                    crmLeadDto.Id = ((Lead)lead).Id;
                    if (parentContactId != null)
                    { crmLeadDto.ContactId = parentContactId.Id; }
                    if (parentAccountId != null)
                    { crmLeadDto.AccountId = parentAccountId.Id; }

                    // DeleteCRMLead uses the shared client and deletes the contact first, then the
                    // account, then the lead.
                    await this.DeleteCRMLead(crmLeadDto);
                }
            }
        }

        #endregion Misceláneos

        #region CRM Enums
        /// <summary>
        /// Sets the status option on a lead with a partial update. Any exception from the update is
        /// caught and discarded, so a failed update does not reach the caller.
        /// </summary>
        public void UpdateSOMSightStatus(Guid pLeadId, CRMSOMSightStatusCode pSOMSightStatus)
        {
            if (!CRMIsConnected)
            {
                ConnectCRM();
            }

            try
            {
                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;
                Entity entity = new Entity("lead");
                entity["leadid"] = pLeadId;
                // The enum's integer value is written as the option value in the shared status
                // field.
                entity[SOMSightModels.Shared.SharedConst.CRM_SOMSIGHT_STATUS] = new OptionSetValue((int)pSOMSightStatus);

                _orgService.Update(entity);

            }
            catch (Exception)
            {
            }


        }
        /// <summary>
        /// Adds one value to the lead's multi-select assessment status. It reads just that column,
        /// appends the value only if it is absent, and writes it back. For example, stored {1,3}
        /// plus 3 sends no update, while plus 2 updates the field to {1,3,2}.
        /// </summary>
        public void UpdateAssessmentStatus(Guid pLeadId, CRMAssessmentStatusCode pAssessmentStatus)
        {
            if (!CRMIsConnected)
            {
                ConnectCRM();
            }

            _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

            // Retrieve throws when the lead does not exist. The returned entity carries the lead
            // id, so it can be passed straight to Update.
            var lead = _orgService.Retrieve("lead", pLeadId, new ColumnSet(new string[] { SOMSightModels.Shared.SharedConst.CRM_ASSESSMENT_STATUS }));
            // When the column is not among the attributes, FirstOrDefault returns the default
            // KeyValuePair, whose Value is null, and the else branch runs.
            var queryLeadItems = lead.Attributes.Where(x => x.Key.Equals(SOMSightModels.Shared.SharedConst.CRM_ASSESSMENT_STATUS)).FirstOrDefault();

            if (queryLeadItems.Value != null)
            {
                var statusReasonCollectionSummary = (Microsoft.Xrm.Sdk.OptionSetValueCollection)queryLeadItems.Value;
                // Searches the stored values for the requested enum value, cast to int, which
                // keeps duplicates out.
                var findSummaryStatusReason = statusReasonCollectionSummary.Where(x => x.Value.Equals((int)pAssessmentStatus)).FirstOrDefault();

                if (findSummaryStatusReason == null)
                {
                    var _newsummary = new OptionSetValue((int)pAssessmentStatus);
                    statusReasonCollectionSummary.Add(_newsummary);
                    // Sends the retrieved entity, whose collection was changed in place, so only
                    // the assessment column is written.
                    _orgService.Update(lead);
                }
            }
            else
            {
                // No value is stored yet, so a new collection is created that holds only the
                // requested value.
                var statusReasonCollectionSummary = new Microsoft.Xrm.Sdk.OptionSetValueCollection();
                var _newsummary = new OptionSetValue((int)pAssessmentStatus);
                statusReasonCollectionSummary.Add(_newsummary);
                lead[SOMSightModels.Shared.SharedConst.CRM_ASSESSMENT_STATUS] = statusReasonCollectionSummary;
                _orgService.Update(lead);
            }
        }
        /// <summary>
        /// Adds a new option to the lead's assessment status option set metadata, with a fixed
        /// label in language code 1033 (English, United States). Each call adds another option.
        /// </summary>
        public void AddAssessmentOptionValue()
        {
            if (!CRMIsConnected)
            {
                ConnectCRM();
            }

            try
            {
                _orgService = crmSvc.OrganizationWebProxyClient != null ? crmSvc.OrganizationWebProxyClient : crmSvc.OrganizationServiceProxy;

                var insertOptionValueRequestCreateOptionValue = new OptionSetValue();
                var optionLabel = "New Option Set Value";

                // InsertOptionValueRequest changes the schema of the lead entity rather than a
                // record, so the connected account needs customization rights.
                var insertOptionValueRequest =
                    new InsertOptionValueRequest
                    {
                        AttributeLogicalName = SOMSightModels.Shared.SharedConst.CRM_ASSESSMENT_STATUS,
                        EntityLogicalName = "lead",
                        Label = new Label(optionLabel, 1033)
                    };

                var insertOptionValueResponseCreateOptionValue =
                    (InsertOptionValueResponse)_orgService.Execute(insertOptionValueRequest);

                insertOptionValueRequestCreateOptionValue.Value = insertOptionValueResponseCreateOptionValue.NewOptionValue;
            }
            catch (Exception)
            {
                // The catch only rethrows, so metadata errors reach the caller unchanged.
                throw;
            }
        }
        #endregion CRM Enums
    }
}
