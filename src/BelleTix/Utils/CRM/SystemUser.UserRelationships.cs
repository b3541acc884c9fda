/*
 * Gives the user entity one sequence-valued property per named relationship, each backed by the
 * base Entity's in-memory RelatedEntities store. Every getter asks the base class for the records
 * held under the property's schema name. Every setter replaces that set and places the write
 * between a changing call and a changed call, so any code run by the changing call still reads the
 * old set. The attribute on each property repeats the schema string used in its accessors, which
 * lets query translation and direct access address the same relationship. Only one property passes
 * an entity role; all the others pass null. The documentation warning is switched off for these
 * members and switched back on after the namespace.
 */
#pragma warning disable CS1591

namespace BelleTix.Utils.CRM
{
	/// <summary>
	/// Contains information about the people in your organization, such as the user's name, contact information, and mailing addresses.
	/// </summary>
	public partial class SystemUser : Microsoft.Xrm.Sdk.Entity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// The schema name in this attribute must equal the string passed to GetRelatedEntities and
		/// SetRelatedEntities below. LINQ queries through an OrganizationServiceContext map the
		/// property by the attribute, while the accessors look up the store by the literal. If the
		/// two strings drifted apart, queries and direct reads would reach different relationships.
		/// Keep all four strings in each property identical when editing.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("SystemUser_SyncErrors")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.SyncError> SystemUser_SyncErrors
		{
			// Returns only what is already held in RelatedEntities under this schema name, and
			// nothing is fetched from the server here. On a user retrieved with columns only, the
			// result is null rather than an empty sequence, so callers must test for null before
			// enumerating or calling LINQ operators on it.
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.SyncError>("SystemUser_SyncErrors", null);
			}
			// Assigning replaces the whole set stored for the relationship; it does not append. To
			// add one sync error, read the current set, treating null as empty, combine it with
			// the new record and assign the combined sequence back.
			set
			{
				// The changing call comes before the store is touched and the changed call after
				// it. Code triggered by the first therefore still sees the previous set, and code
				// triggered by the second sees the new one. No equality check is made, so
				// assigning the same sequence again still makes both calls.
				this.OnPropertyChanging("SystemUser_SyncErrors");
				// The records are only staged on this object at this point. They reach the
				// platform only when this entity is later sent to the organization service in a
				// request. Until then, nothing outside this instance sees the change.
				this.SetRelatedEntities<BelleTix.Utils.CRM.SyncError>("SystemUser_SyncErrors", null, value);
				this.OnPropertyChanged("SystemUser_SyncErrors");
			}
		}
		
		/// <summary>
		/// The role argument is null because a user and an account are different entity types. The
		/// schema name alone therefore tells which side of the relationship the user is on. The
		/// same reasoning applies to every property here except the self-referencing one further
		/// down.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_accounts")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Account> user_accounts
		{
			get
			{
				// Example: a user retrieved with a related-entities query keyed by user_accounts
				// returns those Account records here. A user retrieved without that query returns
				// null from this getter even if accounts exist on the server.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Account>("user_accounts", null);
			}
			set
			{
				this.OnPropertyChanging("user_accounts");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Account>("user_accounts", null, value);
				this.OnPropertyChanged("user_accounts");
			}
		}
		
		/// <summary>
		/// Each relationship has its own key in the store, so records loaded under user_activity do
		/// not appear through user_appointment, user_email or the other activity-typed properties
		/// below, and the reverse also holds. A caller that needs both views must load both
		/// relationships.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_activity")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ActivityPointer> user_activity
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ActivityPointer>("user_activity", null);
			}
			set
			{
				this.OnPropertyChanging("user_activity");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ActivityPointer>("user_activity", null, value);
				this.OnPropertyChanged("user_activity");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_appointment")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Appointment> user_appointment
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Appointment>("user_appointment", null);
			}
			set
			{
				this.OnPropertyChanging("user_appointment");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Appointment>("user_appointment", null, value);
				this.OnPropertyChanged("user_appointment");
			}
		}
		
		/// <summary>
		/// This property and the bookable-resource properties that follow each use a separate
		/// schema name. Loading one of them leaves the others null. A caller must load every
		/// relationship it intends to read, not just the first of the group.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_bookableresource")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResource> user_bookableresource
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResource>("user_bookableresource", null);
			}
			set
			{
				this.OnPropertyChanging("user_bookableresource");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResource>("user_bookableresource", null, value);
				this.OnPropertyChanged("user_bookableresource");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_bookableresourcebooking")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceBooking> user_bookableresourcebooking
		{
			get
			{
				// Example: after a two-element list has been assigned, this returns two bookings.
				// After a later assignment of a one-element list, it returns one, because the
				// setter discards the earlier set rather than merging with it.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBooking>("user_bookableresourcebooking", null);
			}
			set
			{
				this.OnPropertyChanging("user_bookableresourcebooking");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBooking>("user_bookableresourcebooking", null, value);
				this.OnPropertyChanged("user_bookableresourcebooking");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_bookableresourcebookingheader")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceBookingHeader> user_bookableresourcebookingheader
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBookingHeader>("user_bookableresourcebookingheader", null);
			}
			set
			{
				this.OnPropertyChanging("user_bookableresourcebookingheader");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBookingHeader>("user_bookableresourcebookingheader", null, value);
				this.OnPropertyChanged("user_bookableresourcebookingheader");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_bookableresourcecategory")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCategory> user_bookableresourcecategory
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategory>("user_bookableresourcecategory", null);
			}
			set
			{
				this.OnPropertyChanging("user_bookableresourcecategory");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategory>("user_bookableresourcecategory", null, value);
				this.OnPropertyChanged("user_bookableresourcecategory");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_bookableresourcecategoryassn")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCategoryAssn> user_bookableresourcecategoryassn
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategoryAssn>("user_bookableresourcecategoryassn", null);
			}
			set
			{
				this.OnPropertyChanging("user_bookableresourcecategoryassn");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategoryAssn>("user_bookableresourcecategoryassn", null, value);
				this.OnPropertyChanged("user_bookableresourcecategoryassn");
			}
		}
		
		/// <summary>
		/// BookableResourceCharacteristic is a different element type from the Characteristic used
		/// by user_characteristic further down, and the two are separate relationships. Reading the
		/// wrong property returns records of another entity type, or null if only the other one was
		/// loaded.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_bookableresourcecharacteristic")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCharacteristic> user_bookableresourcecharacteristic
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCharacteristic>("user_bookableresourcecharacteristic", null);
			}
			set
			{
				this.OnPropertyChanging("user_bookableresourcecharacteristic");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCharacteristic>("user_bookableresourcecharacteristic", null, value);
				this.OnPropertyChanged("user_bookableresourcecharacteristic");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_bookableresourcegroup")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceGroup> user_bookableresourcegroup
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceGroup>("user_bookableresourcegroup", null);
			}
			set
			{
				this.OnPropertyChanging("user_bookableresourcegroup");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceGroup>("user_bookableresourcegroup", null, value);
				this.OnPropertyChanged("user_bookableresourcegroup");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_bookingstatus")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookingStatus> user_bookingstatus
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookingStatus>("user_bookingstatus", null);
			}
			set
			{
				this.OnPropertyChanging("user_bookingstatus");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookingStatus>("user_bookingstatus", null, value);
				this.OnPropertyChanged("user_bookingstatus");
			}
		}
		
		/// <summary>
		/// The mixed-case schema name appears in the attribute, in both accessor calls and in both
		/// notification names. If it is edited, keep the same spelling in all of these places so
		/// that lookups, queries and notifications still agree.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_BulkOperation")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BulkOperation> user_BulkOperation
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BulkOperation>("user_BulkOperation", null);
			}
			set
			{
				this.OnPropertyChanging("user_BulkOperation");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BulkOperation>("user_BulkOperation", null, value);
				this.OnPropertyChanged("user_BulkOperation");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_campaignactivity")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.CampaignActivity> user_campaignactivity
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.CampaignActivity>("user_campaignactivity", null);
			}
			set
			{
				this.OnPropertyChanging("user_campaignactivity");
				this.SetRelatedEntities<BelleTix.Utils.CRM.CampaignActivity>("user_campaignactivity", null, value);
				this.OnPropertyChanged("user_campaignactivity");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_campaignresponse")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.CampaignResponse> user_campaignresponse
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.CampaignResponse>("user_campaignresponse", null);
			}
			set
			{
				this.OnPropertyChanging("user_campaignresponse");
				this.SetRelatedEntities<BelleTix.Utils.CRM.CampaignResponse>("user_campaignresponse", null, value);
				this.OnPropertyChanged("user_campaignresponse");
			}
		}
		
		/// <summary>
		/// ChannelAccessProfile records here are kept apart from the ChannelAccessProfileRule
		/// records that user_profilerule exposes below. That property's name does not mention its
		/// element type, so check the type argument rather than the name when choosing between
		/// them.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_channelaccessprofile")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ChannelAccessProfile> user_channelaccessprofile
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ChannelAccessProfile>("user_channelaccessprofile", null);
			}
			set
			{
				this.OnPropertyChanging("user_channelaccessprofile");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ChannelAccessProfile>("user_channelaccessprofile", null, value);
				this.OnPropertyChanged("user_channelaccessprofile");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_characteristic")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Characteristic> user_characteristic
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Characteristic>("user_characteristic", null);
			}
			set
			{
				this.OnPropertyChanging("user_characteristic");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Characteristic>("user_characteristic", null, value);
				this.OnPropertyChanged("user_characteristic");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_convertrule")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ConvertRule> user_convertrule
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ConvertRule>("user_convertrule", null);
			}
			set
			{
				this.OnPropertyChanging("user_convertrule");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ConvertRule>("user_convertrule", null, value);
				this.OnPropertyChanged("user_convertrule");
			}
		}
		
		/// <summary>
		/// The plural belongs to the schema name only. Each element is still a single
		/// CustomerOpportunityRole, and the notification names use the same plural string as the
		/// relationship.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_customer_opportunity_roles")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.CustomerOpportunityRole> user_customer_opportunity_roles
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.CustomerOpportunityRole>("user_customer_opportunity_roles", null);
			}
			set
			{
				this.OnPropertyChanging("user_customer_opportunity_roles");
				this.SetRelatedEntities<BelleTix.Utils.CRM.CustomerOpportunityRole>("user_customer_opportunity_roles", null, value);
				this.OnPropertyChanged("user_customer_opportunity_roles");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_customer_relationship")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.CustomerRelationship> user_customer_relationship
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.CustomerRelationship>("user_customer_relationship", null);
			}
			set
			{
				this.OnPropertyChanging("user_customer_relationship");
				this.SetRelatedEntities<BelleTix.Utils.CRM.CustomerRelationship>("user_customer_relationship", null, value);
				this.OnPropertyChanged("user_customer_relationship");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_email")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Email> user_email
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Email>("user_email", null);
			}
			set
			{
				this.OnPropertyChanging("user_email");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Email>("user_email", null, value);
				this.OnPropertyChanged("user_email");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_entitlement")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Entitlement> user_entitlement
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Entitlement>("user_entitlement", null);
			}
			set
			{
				this.OnPropertyChanging("user_entitlement");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Entitlement>("user_entitlement", null, value);
				this.OnPropertyChanged("user_entitlement");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_exchangesyncidmapping")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ExchangeSyncIdMapping> user_exchangesyncidmapping
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ExchangeSyncIdMapping>("user_exchangesyncidmapping", null);
			}
			set
			{
				this.OnPropertyChanging("user_exchangesyncidmapping");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ExchangeSyncIdMapping>("user_exchangesyncidmapping", null, value);
				this.OnPropertyChanged("user_exchangesyncidmapping");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_externalparty")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ExternalParty> user_externalparty
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ExternalParty>("user_externalparty", null);
			}
			set
			{
				this.OnPropertyChanging("user_externalparty");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ExternalParty>("user_externalparty", null, value);
				this.OnPropertyChanged("user_externalparty");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_fax")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Fax> user_fax
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Fax>("user_fax", null);
			}
			set
			{
				this.OnPropertyChanging("user_fax");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Fax>("user_fax", null, value);
				this.OnPropertyChanged("user_fax");
			}
		}
		
		/// <summary>
		/// This property and user_goal_goalowner below both yield Goal records but under different
		/// schema names. They are therefore two separate entries in the store, and a Goal loaded
		/// through one is not returned by the other. A caller must pick the relationship that
		/// matches the link it means.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_goal")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Goal> user_goal
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Goal>("user_goal", null);
			}
			set
			{
				this.OnPropertyChanging("user_goal");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Goal>("user_goal", null, value);
				this.OnPropertyChanged("user_goal");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_goal_goalowner")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Goal> user_goal_goalowner
		{
			get
			{
				// Example: with three goals loaded under user_goal_goalowner and nothing loaded
				// under user_goal, this returns three goals. user_goal then returns null, not an
				// empty list, because its key was never filled.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Goal>("user_goal_goalowner", null);
			}
			set
			{
				this.OnPropertyChanging("user_goal_goalowner");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Goal>("user_goal_goalowner", null, value);
				this.OnPropertyChanged("user_goal_goalowner");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_incidentresolution")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.IncidentResolution> user_incidentresolution
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.IncidentResolution>("user_incidentresolution", null);
			}
			set
			{
				this.OnPropertyChanging("user_incidentresolution");
				this.SetRelatedEntities<BelleTix.Utils.CRM.IncidentResolution>("user_incidentresolution", null, value);
				this.OnPropertyChanged("user_incidentresolution");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_knowledgearticle")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.KnowledgeArticle> user_knowledgearticle
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.KnowledgeArticle>("user_knowledgearticle", null);
			}
			set
			{
				this.OnPropertyChanging("user_knowledgearticle");
				this.SetRelatedEntities<BelleTix.Utils.CRM.KnowledgeArticle>("user_knowledgearticle", null, value);
				this.OnPropertyChanged("user_knowledgearticle");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_letter")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Letter> user_letter
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Letter>("user_letter", null);
			}
			set
			{
				this.OnPropertyChanging("user_letter");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Letter>("user_letter", null, value);
				this.OnPropertyChanged("user_letter");
			}
		}
		
		/// <summary>
		/// List here is the entity type from this namespace. Because both it and the generic
		/// interface are written fully qualified, no using directive can make the name resolve to
		/// System.Collections.Generic.List instead.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_list")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.List> user_list
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.List>("user_list", null);
			}
			set
			{
				this.OnPropertyChanging("user_list");
				this.SetRelatedEntities<BelleTix.Utils.CRM.List>("user_list", null, value);
				this.OnPropertyChanged("user_list");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_mailbox")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Mailbox> user_mailbox
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Mailbox>("user_mailbox", null);
			}
			set
			{
				this.OnPropertyChanging("user_mailbox");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Mailbox>("user_mailbox", null, value);
				this.OnPropertyChanged("user_mailbox");
			}
		}
		
		/// <summary>
		/// The class name msdyn_PostAlbum and the schema name user_msdyn_postalbum differ in
		/// casing. The accessors use only the schema string, so the string, not the class name,
		/// decides which relationship is read or written.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_msdyn_postalbum")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.msdyn_PostAlbum> user_msdyn_postalbum
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.msdyn_PostAlbum>("user_msdyn_postalbum", null);
			}
			set
			{
				this.OnPropertyChanging("user_msdyn_postalbum");
				this.SetRelatedEntities<BelleTix.Utils.CRM.msdyn_PostAlbum>("user_msdyn_postalbum", null, value);
				this.OnPropertyChanged("user_msdyn_postalbum");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_msdyn_wallsavedqueryusersettings")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.msdyn_wallsavedqueryusersettings> user_msdyn_wallsavedqueryusersettings
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.msdyn_wallsavedqueryusersettings>("user_msdyn_wallsavedqueryusersettings", null);
			}
			set
			{
				this.OnPropertyChanging("user_msdyn_wallsavedqueryusersettings");
				this.SetRelatedEntities<BelleTix.Utils.CRM.msdyn_wallsavedqueryusersettings>("user_msdyn_wallsavedqueryusersettings", null, value);
				this.OnPropertyChanged("user_msdyn_wallsavedqueryusersettings");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_opportunityclose")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.OpportunityClose> user_opportunityclose
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.OpportunityClose>("user_opportunityclose", null);
			}
			set
			{
				this.OnPropertyChanging("user_opportunityclose");
				this.SetRelatedEntities<BelleTix.Utils.CRM.OpportunityClose>("user_opportunityclose", null, value);
				this.OnPropertyChanged("user_opportunityclose");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_orderclose")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.OrderClose> user_orderclose
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.OrderClose>("user_orderclose", null);
			}
			set
			{
				this.OnPropertyChanging("user_orderclose");
				this.SetRelatedEntities<BelleTix.Utils.CRM.OrderClose>("user_orderclose", null, value);
				this.OnPropertyChanged("user_orderclose");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_owner_postfollows")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.PostFollow> user_owner_postfollows
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.PostFollow>("user_owner_postfollows", null);
			}
			set
			{
				this.OnPropertyChanging("user_owner_postfollows");
				this.SetRelatedEntities<BelleTix.Utils.CRM.PostFollow>("user_owner_postfollows", null, value);
				this.OnPropertyChanged("user_owner_postfollows");
			}
		}
		
		/// <summary>
		/// This is the one self-referencing relationship in the file, because both ends are
		/// SystemUser. The schema name alone cannot say which end this user stands on, and
		/// EntityRole.Referenced fixes it as the end that is pointed at. The collection therefore
		/// holds users whose lookup for this relationship refers to this user, not the user this
		/// one points to.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_parent_user", Microsoft.Xrm.Sdk.EntityRole.Referenced)]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.SystemUser> Referenceduser_parent_user
		{
			get
			{
				// The role in the attribute and in both accessor calls must agree. Passing null or
				// Referencing instead would address a different key in RelatedEntities. The
				// property would then read or overwrite records for the other direction of the
				// relationship.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.SystemUser>("user_parent_user", Microsoft.Xrm.Sdk.EntityRole.Referenced);
			}
			set
			{
				// The notification name is the property name Referenceduser_parent_user, not the
				// schema name. Elsewhere in this file the two strings are the same. Code that
				// matches notifications on user_parent_user will not react to assignments here.
				this.OnPropertyChanging("Referenceduser_parent_user");
				this.SetRelatedEntities<BelleTix.Utils.CRM.SystemUser>("user_parent_user", Microsoft.Xrm.Sdk.EntityRole.Referenced, value);
				this.OnPropertyChanged("Referenceduser_parent_user");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_phonecall")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.PhoneCall> user_phonecall
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.PhoneCall>("user_phonecall", null);
			}
			set
			{
				this.OnPropertyChanging("user_phonecall");
				this.SetRelatedEntities<BelleTix.Utils.CRM.PhoneCall>("user_phonecall", null, value);
				this.OnPropertyChanged("user_phonecall");
			}
		}
		
		/// <summary>
		/// The element type is ChannelAccessProfileRule even though the property name ends in
		/// profilerule. Assigning ChannelAccessProfile records here does not compile, because the
		/// setter's value must be a sequence of the rule type.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_profilerule")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ChannelAccessProfileRule> user_profilerule
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ChannelAccessProfileRule>("user_profilerule", null);
			}
			set
			{
				this.OnPropertyChanging("user_profilerule");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ChannelAccessProfileRule>("user_profilerule", null, value);
				this.OnPropertyChanged("user_profilerule");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_quoteclose")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.QuoteClose> user_quoteclose
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.QuoteClose>("user_quoteclose", null);
			}
			set
			{
				this.OnPropertyChanging("user_quoteclose");
				this.SetRelatedEntities<BelleTix.Utils.CRM.QuoteClose>("user_quoteclose", null, value);
				this.OnPropertyChanged("user_quoteclose");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_ratingmodel")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RatingModel> user_ratingmodel
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RatingModel>("user_ratingmodel", null);
			}
			set
			{
				this.OnPropertyChanging("user_ratingmodel");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RatingModel>("user_ratingmodel", null, value);
				this.OnPropertyChanged("user_ratingmodel");
			}
		}
		
		/// <summary>
		/// RatingValue and the RatingModel relationship above are stored under separate keys.
		/// Assigning one leaves the other's set untouched, and loading models does not fill values.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_ratingvalue")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RatingValue> user_ratingvalue
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RatingValue>("user_ratingvalue", null);
			}
			set
			{
				this.OnPropertyChanging("user_ratingvalue");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RatingValue>("user_ratingvalue", null, value);
				this.OnPropertyChanged("user_ratingvalue");
			}
		}
		
		/// <summary>
		/// Recurring appointment masters are kept under their own key, apart from user_appointment.
		/// A caller that needs both kinds must load each relationship and read each property
		/// separately.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_recurringappointmentmaster")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecurringAppointmentMaster> user_recurringappointmentmaster
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecurringAppointmentMaster>("user_recurringappointmentmaster", null);
			}
			set
			{
				this.OnPropertyChanging("user_recurringappointmentmaster");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecurringAppointmentMaster>("user_recurringappointmentmaster", null, value);
				this.OnPropertyChanged("user_recurringappointmentmaster");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_routingrule")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RoutingRule> user_routingrule
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RoutingRule>("user_routingrule", null);
			}
			set
			{
				this.OnPropertyChanging("user_routingrule");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RoutingRule>("user_routingrule", null, value);
				this.OnPropertyChanged("user_routingrule");
			}
		}
		
		/// <summary>
		/// RoutingRuleItem records are held separately from the RoutingRule records under
		/// user_routingrule above. Assigning items here does not attach them to any rule through
		/// this user object.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_routingruleitem")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RoutingRuleItem> user_routingruleitem
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RoutingRuleItem>("user_routingruleitem", null);
			}
			set
			{
				this.OnPropertyChanging("user_routingruleitem");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RoutingRuleItem>("user_routingruleitem", null, value);
				this.OnPropertyChanged("user_routingruleitem");
			}
		}
		
		/// <summary>
		/// Like the rest, this is typed as a sequence even though its name is singular. A caller
		/// wanting one settings record must take the first element and handle two cases: null when
		/// the relationship was not loaded, and no element when it was loaded empty.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("user_settings")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.UserSettings> user_settings
		{
			get
			{
				// Reading this does not query the service. To fill it, either retrieve the user
				// with a related-entities query for user_settings, or load the property through
				// the service context before reading it.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.UserSettings>("user_settings", null);
			}
			set
			{
				this.OnPropertyChanging("user_settings");
				this.SetRelatedEntities<BelleTix.Utils.CRM.UserSettings>("user_settings", null, value);
				this.OnPropertyChanged("user_settings");
			}
		}
	}
}
#pragma warning restore CS1591
