// Early-bound Dynamics 365 classes: Lead, Contact and Campaign with the attributes CRMService uses, the core of SystemUser (its relationships are in the generated SystemUser*.cs partial files), and bare classes for the entities that those relationships and the other generated classes name.
using System;
using System.ComponentModel;
using Microsoft.Xrm.Sdk;

namespace BelleTix.Utils.CRM
{
    public partial class SystemUser
    {
        /// <summary>
        /// Logical name that the constructor below stamps on every instance. Requests built from a
        /// SystemUser address the entity by this string, so it has to stay equal to the entity's
        /// logical name on the server.
        /// </summary>
        public const string EntityLogicalName = "systemuser";

        /// <summary>
        /// Passing the name to the base constructor sets LogicalName before any attribute is
        /// written. A SystemUser made with new can therefore go to the organization service without
        /// any further setup.
        /// </summary>
        public SystemUser() : base(EntityLogicalName)
        {
        }

        /// <summary>
        /// Raised after a setter below has stored its value. The argument carries the C# property
        /// name, for example "JobTitle", not the attribute name "jobtitle".
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised before a setter stores its value, so a handler can still read the old value
        /// through the property getter.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// The getter relies on GetAttributeValue, which yields null when the attribute is absent
        /// from Attributes. A null therefore means either that there is no value or that the query
        /// which loaded this record did not request the column. The setter raises PropertyChanging,
        /// writes the attribute and then raises PropertyChanged, and the two properties below
        /// follow the same order.
        /// </summary>
        public string Address1_Telephone2 { get => GetAttributeValue<string>("address1_telephone2"); set { OnPropertyChanging("Address1_Telephone2"); SetAttributeValue("address1_telephone2", value); OnPropertyChanged("Address1_Telephone2"); } }
        public string PersonalEMailAddress { get => GetAttributeValue<string>("personalemailaddress"); set { OnPropertyChanging("PersonalEMailAddress"); SetAttributeValue("personalemailaddress", value); OnPropertyChanged("PersonalEMailAddress"); } }
        public string JobTitle { get => GetAttributeValue<string>("jobtitle"); set { OnPropertyChanging("JobTitle"); SetAttributeValue("jobtitle", value); OnPropertyChanged("JobTitle"); } }

        /// <summary>
        /// The null-conditional call does nothing when no handler has subscribed, and the event
        /// args are only built when one has.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Same pattern as OnPropertyChanged; each setter above calls it before the attribute
        /// changes.
        /// </summary>
        private void OnPropertyChanging(string propertyName)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Lead properties are thin wrappers over the Attributes collection, keyed by logical attribute
    /// name. Unlike the SystemUser setters, these raise no change events, so nothing observes edits
    /// made through them.
    /// </summary>
    public class Lead : Entity
    {
        /// <summary>
        /// Used by the constructor, and usable as the entity name in queries so that code does not
        /// repeat the literal.
        /// </summary>
        public const string EntityLogicalName = "lead";

        /// <summary>
        /// Sets LogicalName at construction, so a new Lead passed to Create or Update targets the
        /// lead entity without the name being set by hand.
        /// </summary>
        public Lead() : base(EntityLogicalName)
        {
        }

        /// <summary>
        /// Reading returns null when the record has no company name or was loaded without that
        /// column. Assigning null keeps the key in Attributes with a null value.
        /// </summary>
        public string CompanyName { get => GetAttributeValue<string>("companyname"); set => SetAttributeValue("companyname", value); }
        public string FirstName { get => GetAttributeValue<string>("firstname"); set => SetAttributeValue("firstname", value); }
        public string LastName { get => GetAttributeValue<string>("lastname"); set => SetAttributeValue("lastname", value); }
        /// <summary>
        /// Plain text attribute. Like every string property here, it reads null rather than an
        /// empty string when unset.
        /// </summary>
        public string Subject { get => GetAttributeValue<string>("subject"); set => SetAttributeValue("subject", value); }
        public string JobTitle { get => GetAttributeValue<string>("jobtitle"); set => SetAttributeValue("jobtitle", value); }
        public string Telephone1 { get => GetAttributeValue<string>("telephone1"); set => SetAttributeValue("telephone1", value); }
        public string EMailAddress1 { get => GetAttributeValue<string>("emailaddress1"); set => SetAttributeValue("emailaddress1", value); }
        /// <summary>
        /// The property name and the attribute name differ here. Column sets and filters must use
        /// "address1_city", the same attribute that Contact exposes as Address1_City.
        /// </summary>
        public string AddressCity { get => GetAttributeValue<string>("address1_city"); set => SetAttributeValue("address1_city", value); }
        /// <summary>
        /// Nullable, so an absent value reads as null instead of 0. For example, a lead loaded
        /// without this column gives NumberOfEmployees == null.
        /// </summary>
        public int? NumberOfEmployees { get => GetAttributeValue<int?>("numberofemployees"); set => SetAttributeValue("numberofemployees", value); }
        /// <summary>
        /// Backed by the attribute new_numberpc, whose name has nothing in common with the property
        /// name, so column sets and filters must spell it out.
        /// </summary>
        public int? NumberOfPCs { get => GetAttributeValue<int?>("new_numberpc"); set => SetAttributeValue("new_numberpc", value); }
        /// <summary>
        /// A lookup. A value assigned here must be an EntityReference carrying both the target
        /// entity's logical name and the record's Guid. The getter returns null when the lookup is
        /// empty or was not loaded. The same rules hold for the other EntityReference properties
        /// below.
        /// </summary>
        public EntityReference NewCountry { get => GetAttributeValue<EntityReference>("new_country"); set => SetAttributeValue("new_country", value); }
        public EntityReference NewStateprovince { get => GetAttributeValue<EntityReference>("new_stateprovince"); set => SetAttributeValue("new_stateprovince", value); }
        public EntityReference NewConsultant { get => GetAttributeValue<EntityReference>("new_consultant"); set => SetAttributeValue("new_consultant", value); }
        /// <summary>
        /// Only the campaign's logical name and id are stored on the lead, not a Campaign object.
        /// </summary>
        public EntityReference CampaignId { get => GetAttributeValue<EntityReference>("campaignid"); set => SetAttributeValue("campaignid", value); }
        public EntityReference ParentContactId { get => GetAttributeValue<EntityReference>("parentcontactid"); set => SetAttributeValue("parentcontactid", value); }
        public EntityReference ParentAccountId { get => GetAttributeValue<EntityReference>("parentaccountid"); set => SetAttributeValue("parentaccountid", value); }
        /// <summary>
        /// Same lookup rules as NewCountry. Campaign exposes the same ownerid attribute.
        /// </summary>
        public EntityReference OwnerId { get => GetAttributeValue<EntityReference>("ownerid"); set => SetAttributeValue("ownerid", value); }
    }

    /// <summary>
    /// Wraps the contact entity in the same way as Lead: plain setters and no change events.
    /// </summary>
    public class Contact : Entity
    {
        public const string EntityLogicalName = "contact";

        public Contact() : base(EntityLogicalName)
        {
        }

        public string FirstName { get => GetAttributeValue<string>("firstname"); set => SetAttributeValue("firstname", value); }
        public string LastName { get => GetAttributeValue<string>("lastname"); set => SetAttributeValue("lastname", value); }
        public string JobTitle { get => GetAttributeValue<string>("jobtitle"); set => SetAttributeValue("jobtitle", value); }
        public string EMailAddress1 { get => GetAttributeValue<string>("emailaddress1"); set => SetAttributeValue("emailaddress1", value); }
        public string Telephone1 { get => GetAttributeValue<string>("telephone1"); set => SetAttributeValue("telephone1", value); }
        public string MobilePhone { get => GetAttributeValue<string>("mobilephone"); set => SetAttributeValue("mobilephone", value); }
        /// <summary>
        /// Inside Contact, an expression such as Fax.EntityLogicalName binds to this string
        /// property rather than to the Fax entity class declared further down. Qualify the class
        /// name with its namespace when it is needed here.
        /// </summary>
        public string Fax { get => GetAttributeValue<string>("fax"); set => SetAttributeValue("fax", value); }
        /// <summary>
        /// The getter returns an OptionSetValue whose Value is the stored integer code, or null
        /// when no method is set. To change it, assign new OptionSetValue(code).
        /// </summary>
        public OptionSetValue PreferredContactMethodCode { get => GetAttributeValue<OptionSetValue>("preferredcontactmethodcode"); set => SetAttributeValue("preferredcontactmethodcode", value); }
        /// <summary>
        /// The country is kept as free text in address1_country, whereas Lead points to a country
        /// record through the new_country lookup.
        /// </summary>
        public string Address1_Country { get => GetAttributeValue<string>("address1_country"); set => SetAttributeValue("address1_country", value); }
        public string Address1_City { get => GetAttributeValue<string>("address1_city"); set => SetAttributeValue("address1_city", value); }
    }

    /// <summary>
    /// Same thin-wrapper pattern as Lead, with date, count and owner attributes.
    /// </summary>
    public class Campaign : Entity
    {
        public const string EntityLogicalName = "campaign";

        public Campaign() : base(EntityLogicalName)
        {
        }

        public string Name { get => GetAttributeValue<string>("name"); set => SetAttributeValue("name", value); }
        /// <summary>
        /// Nullable dates read as null when unset. Each of the four date setters writes only its
        /// own attribute, so the start and end values are set independently.
        /// </summary>
        public DateTime? ActualStart { get => GetAttributeValue<DateTime?>("actualstart"); set => SetAttributeValue("actualstart", value); }
        public DateTime? ActualEnd { get => GetAttributeValue<DateTime?>("actualend"); set => SetAttributeValue("actualend", value); }
        public DateTime? ProposedStart { get => GetAttributeValue<DateTime?>("proposedstart"); set => SetAttributeValue("proposedstart", value); }
        public DateTime? ProposedEnd { get => GetAttributeValue<DateTime?>("proposedend"); set => SetAttributeValue("proposedend", value); }
        /// <summary>
        /// Nullable count: null when the campaign holds no figure or the column was not loaded.
        /// </summary>
        public int? ExpectedResponse { get => GetAttributeValue<int?>("expectedresponse"); set => SetAttributeValue("expectedresponse", value); }
        public EntityReference OwnerId { get => GetAttributeValue<EntityReference>("ownerid"); set => SetAttributeValue("ownerid", value); }
    }

    /// <summary>
    /// From here on, each class only fixes its logical name and exposes no typed attributes. Values
    /// are read and written through the Entity indexer, for example account["name"], and the
    /// EntityLogicalName constant supplies the entity name for queries.
    /// </summary>
    public class Account : Entity { public const string EntityLogicalName = "account"; public Account() : base(EntityLogicalName) { } }
    public class ActivityPointer : Entity { public const string EntityLogicalName = "activitypointer"; public ActivityPointer() : base(EntityLogicalName) { } }
    public class Appointment : Entity { public const string EntityLogicalName = "appointment"; public Appointment() : base(EntityLogicalName) { } }
    public class AsyncOperation : Entity { public const string EntityLogicalName = "asyncoperation"; public AsyncOperation() : base(EntityLogicalName) { } }
    public class Audit : Entity { public const string EntityLogicalName = "audit"; public Audit() : base(EntityLogicalName) { } }
    public class AzureServiceConnection : Entity { public const string EntityLogicalName = "azureserviceconnection"; public AzureServiceConnection() : base(EntityLogicalName) { } }
    public class BookableResource : Entity { public const string EntityLogicalName = "bookableresource"; public BookableResource() : base(EntityLogicalName) { } }
    public class BookableResourceBooking : Entity { public const string EntityLogicalName = "bookableresourcebooking"; public BookableResourceBooking() : base(EntityLogicalName) { } }
    public class BookableResourceBookingHeader : Entity { public const string EntityLogicalName = "bookableresourcebookingheader"; public BookableResourceBookingHeader() : base(EntityLogicalName) { } }
    public class BookableResourceCategory : Entity { public const string EntityLogicalName = "bookableresourcecategory"; public BookableResourceCategory() : base(EntityLogicalName) { } }
    public class BookableResourceCategoryAssn : Entity { public const string EntityLogicalName = "bookableresourcecategoryassn"; public BookableResourceCategoryAssn() : base(EntityLogicalName) { } }
    public class BookableResourceCharacteristic : Entity { public const string EntityLogicalName = "bookableresourcecharacteristic"; public BookableResourceCharacteristic() : base(EntityLogicalName) { } }
    public class BookableResourceGroup : Entity { public const string EntityLogicalName = "bookableresourcegroup"; public BookableResourceGroup() : base(EntityLogicalName) { } }
    public class BookingStatus : Entity { public const string EntityLogicalName = "bookingstatus"; public BookingStatus() : base(EntityLogicalName) { } }
    public class BulkOperation : Entity { public const string EntityLogicalName = "bulkoperation"; public BulkOperation() : base(EntityLogicalName) { } }
    /// <summary>
    /// Like its neighbours, this class has a parameterless constructor, so generic code constrained
    /// to new() can create it.
    /// </summary>
    public class CampaignActivity : Entity { public const string EntityLogicalName = "campaignactivity"; public CampaignActivity() : base(EntityLogicalName) { } }
    public class CampaignResponse : Entity { public const string EntityLogicalName = "campaignresponse"; public CampaignResponse() : base(EntityLogicalName) { } }
    public class ChannelAccessProfile : Entity { public const string EntityLogicalName = "channelaccessprofile"; public ChannelAccessProfile() : base(EntityLogicalName) { } }
    public class ChannelAccessProfileRule : Entity { public const string EntityLogicalName = "channelaccessprofilerule"; public ChannelAccessProfileRule() : base(EntityLogicalName) { } }
    public class ChannelProperty : Entity { public const string EntityLogicalName = "channelproperty"; public ChannelProperty() : base(EntityLogicalName) { } }
    public class ChannelPropertyGroup : Entity { public const string EntityLogicalName = "channelpropertygroup"; public ChannelPropertyGroup() : base(EntityLogicalName) { } }
    public class Characteristic : Entity { public const string EntityLogicalName = "characteristic"; public Characteristic() : base(EntityLogicalName) { } }
    public class ColumnMapping : Entity { public const string EntityLogicalName = "columnmapping"; public ColumnMapping() : base(EntityLogicalName) { } }
    public class Competitor : Entity { public const string EntityLogicalName = "competitor"; public Competitor() : base(EntityLogicalName) { } }
    public class Connection : Entity { public const string EntityLogicalName = "connection"; public Connection() : base(EntityLogicalName) { } }
    public class ConnectionRole : Entity { public const string EntityLogicalName = "connectionrole"; public ConnectionRole() : base(EntityLogicalName) { } }
    public class ConstraintBasedGroup : Entity { public const string EntityLogicalName = "constraintbasedgroup"; public ConstraintBasedGroup() : base(EntityLogicalName) { } }
    public class Contract : Entity { public const string EntityLogicalName = "contract"; public Contract() : base(EntityLogicalName) { } }
    public class ContractDetail : Entity { public const string EntityLogicalName = "contractdetail"; public ContractDetail() : base(EntityLogicalName) { } }
    public class ConvertRule : Entity { public const string EntityLogicalName = "convertrule"; public ConvertRule() : base(EntityLogicalName) { } }
    public class CustomerOpportunityRole : Entity { public const string EntityLogicalName = "customeropportunityrole"; public CustomerOpportunityRole() : base(EntityLogicalName) { } }
    public class CustomerRelationship : Entity { public const string EntityLogicalName = "customerrelationship"; public CustomerRelationship() : base(EntityLogicalName) { } }
    /// <summary>
    /// Can be created with new and filled through Attributes; the class adds no checks of its own.
    /// </summary>
    public class Email : Entity { public const string EntityLogicalName = "email"; public Email() : base(EntityLogicalName) { } }
    public class Entitlement : Entity { public const string EntityLogicalName = "entitlement"; public Entitlement() : base(EntityLogicalName) { } }
    public class ExchangeSyncIdMapping : Entity { public const string EntityLogicalName = "exchangesyncidmapping"; public ExchangeSyncIdMapping() : base(EntityLogicalName) { } }
    public class ExternalParty : Entity { public const string EntityLogicalName = "externalparty"; public ExternalParty() : base(EntityLogicalName) { } }
    /// <summary>
    /// Shares its name with the Contact.Fax property; see the note there on how the name binds
    /// inside Contact.
    /// </summary>
    public class Fax : Entity { public const string EntityLogicalName = "fax"; public Fax() : base(EntityLogicalName) { } }
    public class Goal : Entity { public const string EntityLogicalName = "goal"; public Goal() : base(EntityLogicalName) { } }
    public class IncidentResolution : Entity { public const string EntityLogicalName = "incidentresolution"; public IncidentResolution() : base(EntityLogicalName) { } }
    public class KnowledgeArticle : Entity { public const string EntityLogicalName = "knowledgearticle"; public KnowledgeArticle() : base(EntityLogicalName) { } }
    public class Letter : Entity { public const string EntityLogicalName = "letter"; public Letter() : base(EntityLogicalName) { } }
    /// <summary>
    /// Differs from System.Collections.Generic.List&lt;T&gt; only by arity. List alone means this
    /// entity class, and List&lt;T&gt; means the collection, even in files that import both
    /// namespaces.
    /// </summary>
    public class List : Entity { public const string EntityLogicalName = "list"; public List() : base(EntityLogicalName) { } }
    public class Mailbox : Entity { public const string EntityLogicalName = "mailbox"; public Mailbox() : base(EntityLogicalName) { } }
    /// <summary>
    /// These class names keep the lowercase msdyn_ form of their logical names, instead of the
    /// Pascal case used by the other classes.
    /// </summary>
    public class msdyn_PostAlbum : Entity { public const string EntityLogicalName = "msdyn_postalbum"; public msdyn_PostAlbum() : base(EntityLogicalName) { } }
    public class msdyn_wallsavedqueryusersettings : Entity { public const string EntityLogicalName = "msdyn_wallsavedqueryusersettings"; public msdyn_wallsavedqueryusersettings() : base(EntityLogicalName) { } }
    public class OpportunityClose : Entity { public const string EntityLogicalName = "opportunityclose"; public OpportunityClose() : base(EntityLogicalName) { } }
    public class OrderClose : Entity { public const string EntityLogicalName = "orderclose"; public OrderClose() : base(EntityLogicalName) { } }
    public class Organization : Entity { public const string EntityLogicalName = "organization"; public Organization() : base(EntityLogicalName) { } }
    public class PhoneCall : Entity { public const string EntityLogicalName = "phonecall"; public PhoneCall() : base(EntityLogicalName) { } }
    public class PostFollow : Entity { public const string EntityLogicalName = "postfollow"; public PostFollow() : base(EntityLogicalName) { } }
    /// <summary>
    /// Carries no typed properties, so product data goes through Attributes under the server's
    /// attribute names.
    /// </summary>
    public class Product : Entity { public const string EntityLogicalName = "product"; public Product() : base(EntityLogicalName) { } }
    public class ProductPriceLevel : Entity { public const string EntityLogicalName = "productpricelevel"; public ProductPriceLevel() : base(EntityLogicalName) { } }
    public class QuoteClose : Entity { public const string EntityLogicalName = "quoteclose"; public QuoteClose() : base(EntityLogicalName) { } }
    public class RatingModel : Entity { public const string EntityLogicalName = "ratingmodel"; public RatingModel() : base(EntityLogicalName) { } }
    public class RatingValue : Entity { public const string EntityLogicalName = "ratingvalue"; public RatingValue() : base(EntityLogicalName) { } }
    public class RecommendationModel : Entity { public const string EntityLogicalName = "recommendationmodel"; public RecommendationModel() : base(EntityLogicalName) { } }
    public class RecommendationModelVersion : Entity { public const string EntityLogicalName = "recommendationmodelversion"; public RecommendationModelVersion() : base(EntityLogicalName) { } }
    public class RecommendedDocument : Entity { public const string EntityLogicalName = "recommendeddocument"; public RecommendedDocument() : base(EntityLogicalName) { } }
    public class RecurrenceRule : Entity { public const string EntityLogicalName = "recurrencerule"; public RecurrenceRule() : base(EntityLogicalName) { } }
    public class RecurringAppointmentMaster : Entity { public const string EntityLogicalName = "recurringappointmentmaster"; public RecurringAppointmentMaster() : base(EntityLogicalName) { } }
    public class RelationshipRole : Entity { public const string EntityLogicalName = "relationshiprole"; public RelationshipRole() : base(EntityLogicalName) { } }
    public class RelationshipRoleMap : Entity { public const string EntityLogicalName = "relationshiprolemap"; public RelationshipRoleMap() : base(EntityLogicalName) { } }
    public class Report : Entity { public const string EntityLogicalName = "report"; public Report() : base(EntityLogicalName) { } }
    public class ReportCategory : Entity { public const string EntityLogicalName = "reportcategory"; public ReportCategory() : base(EntityLogicalName) { } }
    public class RoutingRule : Entity { public const string EntityLogicalName = "routingrule"; public RoutingRule() : base(EntityLogicalName) { } }
    public class RoutingRuleItem : Entity { public const string EntityLogicalName = "routingruleitem"; public RoutingRuleItem() : base(EntityLogicalName) { } }
    public class SyncError : Entity { public const string EntityLogicalName = "syncerror"; public SyncError() : base(EntityLogicalName) { } }
    /// <summary>
    /// Another entity would be added in the same one-line shape, with the constant equal to its
    /// logical name on the server.
    /// </summary>
    public class UserSettings : Entity { public const string EntityLogicalName = "usersettings"; public UserSettings() : base(EntityLogicalName) { } }
}
