/*
 * Gives each SystemUser object typed, read-write access to sets of related records from several
 * one-to-many relationships, such as async operations, audits, Azure service connections, bookable
 * resources and their bookings, headers, categories, category associations, characteristics,
 * groups, and booking statuses. Every property follows one pattern. The getter reads the entry
 * stored under the relationship's schema name with no entity role, from the related-entities
 * collection that Microsoft.Xrm.Sdk.Entity keeps in memory. The setter wraps the store in
 * OnPropertyChanging and OnPropertyChanged calls that carry the same name. No property here
 * fetches from or writes to a server itself; the properties only read and replace what is already
 * attached to this object.
 */
namespace BelleTix.Utils.CRM
{
	public partial class SystemUser : Microsoft.Xrm.Sdk.Entity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		#region Relationships

		/// <summary>
		/// 1:N, lk_asyncoperation_createdonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_asyncoperation_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.AsyncOperation> lk_asyncoperation_createdonbehalfby
		{
			// The getter never queries anything. It builds a relationship key from the schema name
			// and a null role and looks that key up in this entity's RelatedEntities collection.
			// If nothing was attached under that key, for example because the relationship was
			// never loaded, the result is null rather than an empty sequence.
			get
			{
				// The null second argument is the primary entity role. A relationship key is
				// matched on both name and role, so this entry is distinct from one stored for the
				// same name with a Referencing or Referenced role. Getter and setter must pass the
				// same pair to reach the same entry.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.AsyncOperation>("lk_asyncoperation_createdonbehalfby", null);
			}
			// The setter runs three steps in a fixed order: announce the change, replace the
			// stored entry, then announce completion. Reordering them would let listeners on the
			// first call see the new records, or listeners on the last call see the old ones.
			set
			{
				// This runs before anything is stored. Code hooked to it can still read the
				// previous AsyncOperation set through the getter above.
				this.OnPropertyChanging("lk_asyncoperation_createdonbehalfby");
				// Passing null removes the relationship entry entirely, so a later get returns
				// null. Passing a sequence stores it under the key built from this name and the
				// null role, replacing any earlier entry for that key.
				this.SetRelatedEntities<BelleTix.Utils.CRM.AsyncOperation>("lk_asyncoperation_createdonbehalfby", null, value);
				// Only after this call does the getter reflect the assigned value. The string must
				// stay identical to the schema name used in the two lines above, or notifications
				// would name a property whose data did not change.
				this.OnPropertyChanged("lk_asyncoperation_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_asyncoperation_modifiedby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_asyncoperation_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.AsyncOperation> lk_asyncoperation_modifiedby
		{
			get
			{
				// This reads the lk_asyncoperation_modifiedby entry, which is separate from the
				// createdonbehalfby entry above even though both yield AsyncOperation records. The
				// relationship name alone selects which set comes back, so the same record can
				// appear under several of these properties.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.AsyncOperation>("lk_asyncoperation_modifiedby", null);
			}
			set
			{
				// The name passed here is the property name, which in this class is always the
				// same text as the relationship schema name. Renaming the property without
				// changing these strings would break that match.
				this.OnPropertyChanging("lk_asyncoperation_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.AsyncOperation>("lk_asyncoperation_modifiedby", null, value);
				this.OnPropertyChanged("lk_asyncoperation_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_asyncoperation_modifiedonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_asyncoperation_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.AsyncOperation> lk_asyncoperation_modifiedonbehalfby
		{
			get
			{
				// The same key rules apply as above. If a query context has attached two async
				// operations under lk_asyncoperation_modifiedonbehalfby, this yields those two; if
				// it attached none, there is no entry to read and the result is null.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.AsyncOperation>("lk_asyncoperation_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_asyncoperation_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.AsyncOperation>("lk_asyncoperation_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_asyncoperation_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_audit_callinguserid
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_audit_callinguserid")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Audit> lk_audit_callinguserid
		{
			get
			{
				// The element type changes to Audit here, but the lookup is unchanged: the name
				// lk_audit_callinguserid plus a null role select the entry. Each stored record is
				// returned typed as Audit.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Audit>("lk_audit_callinguserid", null);
			}
			set
			{
				this.OnPropertyChanging("lk_audit_callinguserid");
				// Assigning an empty sequence is not the same as assigning null. An empty sequence
				// keeps an entry with zero records, so the getter yields an empty sequence. Null
				// deletes the entry, so the getter yields null.
				this.SetRelatedEntities<BelleTix.Utils.CRM.Audit>("lk_audit_callinguserid", null, value);
				this.OnPropertyChanged("lk_audit_callinguserid");
			}
		}
		
		/// <summary>
		/// 1:N, lk_audit_userid
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_audit_userid")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Audit> lk_audit_userid
		{
			get
			{
				// This reads the lk_audit_userid entry. Audits filed under lk_audit_callinguserid
				// are not visible here unless they were also attached under this name.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Audit>("lk_audit_userid", null);
			}
			set
			{
				this.OnPropertyChanging("lk_audit_userid");
				// Each set replaces the whole entry for lk_audit_userid; it does not merge. To add
				// one Audit, a caller must read the current sequence, combine it with the new
				// record, and assign the result.
				this.SetRelatedEntities<BelleTix.Utils.CRM.Audit>("lk_audit_userid", null, value);
				this.OnPropertyChanged("lk_audit_userid");
			}
		}
		
		/// <summary>
		/// 1:N, lk_azureserviceconnection_createdby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_azureserviceconnection_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.AzureServiceConnection> lk_azureserviceconnection_createdby
		{
			get
			{
				// From this property on, the element type is AzureServiceConnection. Four
				// properties expose it, one per relationship name, and each keeps its own
				// independent entry in the related-entities collection.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.AzureServiceConnection>("lk_azureserviceconnection_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_azureserviceconnection_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.AzureServiceConnection>("lk_azureserviceconnection_createdby", null, value);
				this.OnPropertyChanged("lk_azureserviceconnection_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_azureserviceconnection_createdonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_azureserviceconnection_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.AzureServiceConnection> lk_azureserviceconnection_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.AzureServiceConnection>("lk_azureserviceconnection_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_azureserviceconnection_createdonbehalfby");
				// The setter for lk_azureserviceconnection_createdonbehalfby only changes this
				// object's in-memory entry. Pushing the association anywhere else is left to
				// whatever later sends this entity.
				this.SetRelatedEntities<BelleTix.Utils.CRM.AzureServiceConnection>("lk_azureserviceconnection_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_azureserviceconnection_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_azureserviceconnection_modifiedby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_azureserviceconnection_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.AzureServiceConnection> lk_azureserviceconnection_modifiedby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.AzureServiceConnection>("lk_azureserviceconnection_modifiedby", null);
			}
			set
			{
				// OnPropertyChanging fires even if the assigned sequence holds the same records
				// already stored. This setter does not compare the old and new values.
				this.OnPropertyChanging("lk_azureserviceconnection_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.AzureServiceConnection>("lk_azureserviceconnection_modifiedby", null, value);
				this.OnPropertyChanged("lk_azureserviceconnection_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_azureserviceconnection_modifiedonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_azureserviceconnection_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.AzureServiceConnection> lk_azureserviceconnection_modifiedonbehalfby
		{
			get
			{
				// If the relationship name here drifted from the one in the RelationshipSchemaName
				// attribute, queries keyed on the attribute and reads through this getter would
				// refer to different entries.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.AzureServiceConnection>("lk_azureserviceconnection_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_azureserviceconnection_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.AzureServiceConnection>("lk_azureserviceconnection_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_azureserviceconnection_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresource_createdby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresource_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResource> lk_bookableresource_createdby
		{
			get
			{
				// BookableResource records come back under lk_bookableresource_createdby. Repeated
				// reads return a sequence over the stored entry, not a snapshot, so enumerate
				// again after a set to see the new records.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResource>("lk_bookableresource_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresource_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResource>("lk_bookableresource_createdby", null, value);
				this.OnPropertyChanged("lk_bookableresource_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresource_createdonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresource_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResource> lk_bookableresource_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResource>("lk_bookableresource_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresource_createdonbehalfby");
				// Setting lk_bookableresource_createdonbehalfby leaves the other three
				// BookableResource entries untouched. Each relationship name keys a separate slot,
				// so clearing one with null does not clear the rest.
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResource>("lk_bookableresource_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresource_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresource_modifiedby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresource_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResource> lk_bookableresource_modifiedby
		{
			get
			{
				// The same key scheme applies: the name lk_bookableresource_modifiedby with a null
				// role. A loader that attached records under a non-null role for this name would
				// store them where this getter does not look.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResource>("lk_bookableresource_modifiedby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresource_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResource>("lk_bookableresource_modifiedby", null, value);
				this.OnPropertyChanged("lk_bookableresource_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresource_modifiedonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresource_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResource> lk_bookableresource_modifiedonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResource>("lk_bookableresource_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresource_modifiedonbehalfby");
				// As with every setter here, the store happens between the two notifications. A
				// handler that throws in OnPropertyChanging would stop the call before this line
				// runs, so the old entry would stay in place.
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResource>("lk_bookableresource_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresource_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcebooking_createdby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcebooking_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceBooking> lk_bookableresourcebooking_createdby
		{
			get
			{
				// BookableResourceBooking is the element type for the next four properties. The
				// getter yields whatever bookings are attached under
				// lk_bookableresourcebooking_createdby, and null when none were attached.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBooking>("lk_bookableresourcebooking_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcebooking_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBooking>("lk_bookableresourcebooking_createdby", null, value);
				this.OnPropertyChanged("lk_bookableresourcebooking_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcebooking_createdonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcebooking_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceBooking> lk_bookableresourcebooking_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBooking>("lk_bookableresourcebooking_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcebooking_createdonbehalfby");
				// The value passed as the third argument is stored under the key for
				// lk_bookableresourcebooking_createdonbehalfby with a null role. If the value is
				// null, that entry is removed instead.
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBooking>("lk_bookableresourcebooking_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresourcebooking_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcebooking_modifiedby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcebooking_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceBooking> lk_bookableresourcebooking_modifiedby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBooking>("lk_bookableresourcebooking_modifiedby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcebooking_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBooking>("lk_bookableresourcebooking_modifiedby", null, value);
				this.OnPropertyChanged("lk_bookableresourcebooking_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcebooking_modifiedonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcebooking_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceBooking> lk_bookableresourcebooking_modifiedonbehalfby
		{
			get
			{
				// Reading lk_bookableresourcebooking_modifiedonbehalfby has no side effects and
				// raises no notifications. Only the setter below calls the change hooks.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBooking>("lk_bookableresourcebooking_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcebooking_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBooking>("lk_bookableresourcebooking_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresourcebooking_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcebookingheader_createdby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcebookingheader_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceBookingHeader> lk_bookableresourcebookingheader_createdby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBookingHeader>("lk_bookableresourcebookingheader_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcebookingheader_createdby");
				// The element type is BookableResourceBookingHeader for this and the next three
				// properties. The string argument must match the attribute and both notification
				// names exactly, since keys are compared by text.
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBookingHeader>("lk_bookableresourcebookingheader_createdby", null, value);
				this.OnPropertyChanged("lk_bookableresourcebookingheader_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcebookingheader_createdonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcebookingheader_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceBookingHeader> lk_bookableresourcebookingheader_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBookingHeader>("lk_bookableresourcebookingheader_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcebookingheader_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBookingHeader>("lk_bookableresourcebookingheader_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresourcebookingheader_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcebookingheader_modifiedby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcebookingheader_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceBookingHeader> lk_bookableresourcebookingheader_modifiedby
		{
			get
			{
				// This returns headers attached under lk_bookableresourcebookingheader_modifiedby.
				// Callers that enumerate the result without a null check fail when the
				// relationship was never attached.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBookingHeader>("lk_bookableresourcebookingheader_modifiedby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcebookingheader_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBookingHeader>("lk_bookableresourcebookingheader_modifiedby", null, value);
				this.OnPropertyChanged("lk_bookableresourcebookingheader_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcebookingheader_modifiedonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcebookingheader_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceBookingHeader> lk_bookableresourcebookingheader_modifiedonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBookingHeader>("lk_bookableresourcebookingheader_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcebookingheader_modifiedonbehalfby");
				// After this store, the getter for
				// lk_bookableresourcebookingheader_modifiedonbehalfby yields the new sequence. The
				// other header relationships keep their previous entries.
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceBookingHeader>("lk_bookableresourcebookingheader_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresourcebookingheader_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcecategory_createdby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcecategory_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCategory> lk_bookableresourcecategory_createdby
		{
			get
			{
				// BookableResourceCategory is the element type from here through the fourth
				// category property. The lookup works like all the others: the name and a null
				// role select one entry.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategory>("lk_bookableresourcecategory_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcecategory_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategory>("lk_bookableresourcecategory_createdby", null, value);
				this.OnPropertyChanged("lk_bookableresourcecategory_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcecategory_createdonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcecategory_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCategory> lk_bookableresourcecategory_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategory>("lk_bookableresourcecategory_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcecategory_createdonbehalfby");
				// Replacing lk_bookableresourcecategory_createdonbehalfby discards the previous
				// entry. Null in place of a sequence removes the key, so the getter then returns
				// null.
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategory>("lk_bookableresourcecategory_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresourcecategory_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcecategory_modifiedby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcecategory_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCategory> lk_bookableresourcecategory_modifiedby
		{
			get
			{
				// A category record attached under several relationship names is returned by each
				// matching getter. The entries do not share storage, so changing one does not
				// change another.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategory>("lk_bookableresourcecategory_modifiedby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcecategory_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategory>("lk_bookableresourcecategory_modifiedby", null, value);
				this.OnPropertyChanged("lk_bookableresourcecategory_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcecategory_modifiedonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcecategory_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCategory> lk_bookableresourcecategory_modifiedonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategory>("lk_bookableresourcecategory_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcecategory_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategory>("lk_bookableresourcecategory_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresourcecategory_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcecategoryassn_createdby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcecategoryassn_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCategoryAssn> lk_bookableresourcecategoryassn_createdby
		{
			get
			{
				// The element type is BookableResourceCategoryAssn here, not
				// BookableResourceCategory. The lk_bookableresourcecategoryassn_ prefix selects a
				// different relationship from the plain category ones above.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategoryAssn>("lk_bookableresourcecategoryassn_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcecategoryassn_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategoryAssn>("lk_bookableresourcecategoryassn_createdby", null, value);
				this.OnPropertyChanged("lk_bookableresourcecategoryassn_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcecategoryassn_createdonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcecategoryassn_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCategoryAssn> lk_bookableresourcecategoryassn_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategoryAssn>("lk_bookableresourcecategoryassn_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcecategoryassn_createdonbehalfby");
				// OnPropertyChanging receives lk_bookableresourcecategoryassn_createdonbehalfby,
				// the same text as the relationship schema name. Listeners keyed on the property
				// name therefore see the schema name.
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategoryAssn>("lk_bookableresourcecategoryassn_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresourcecategoryassn_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcecategoryassn_modifiedby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcecategoryassn_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCategoryAssn> lk_bookableresourcecategoryassn_modifiedby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategoryAssn>("lk_bookableresourcecategoryassn_modifiedby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcecategoryassn_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategoryAssn>("lk_bookableresourcecategoryassn_modifiedby", null, value);
				this.OnPropertyChanged("lk_bookableresourcecategoryassn_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcecategoryassn_modifiedonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcecategoryassn_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCategoryAssn> lk_bookableresourcecategoryassn_modifiedonbehalfby
		{
			get
			{
				// As everywhere in this class, the null role makes this key differ from one that
				// names an explicit role for the same relationship.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategoryAssn>("lk_bookableresourcecategoryassn_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcecategoryassn_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCategoryAssn>("lk_bookableresourcecategoryassn_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresourcecategoryassn_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcecharacteristic_createdby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcecharacteristic_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCharacteristic> lk_bookableresourcecharacteristic_createdby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCharacteristic>("lk_bookableresourcecharacteristic_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcecharacteristic_createdby");
				// Characteristic records stored under lk_bookableresourcecharacteristic_createdby
				// are replaced as a whole. An empty sequence leaves an entry with zero records;
				// null removes the entry.
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCharacteristic>("lk_bookableresourcecharacteristic_createdby", null, value);
				this.OnPropertyChanged("lk_bookableresourcecharacteristic_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcecharacteristic_createdonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcecharacteristic_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCharacteristic> lk_bookableresourcecharacteristic_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCharacteristic>("lk_bookableresourcecharacteristic_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcecharacteristic_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCharacteristic>("lk_bookableresourcecharacteristic_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresourcecharacteristic_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcecharacteristic_modifiedby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcecharacteristic_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCharacteristic> lk_bookableresourcecharacteristic_modifiedby
		{
			get
			{
				// The getter returns BookableResourceCharacteristic records typed for this
				// relationship. The sequence is enumerable only when an entry exists; otherwise it
				// is null.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCharacteristic>("lk_bookableresourcecharacteristic_modifiedby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcecharacteristic_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCharacteristic>("lk_bookableresourcecharacteristic_modifiedby", null, value);
				this.OnPropertyChanged("lk_bookableresourcecharacteristic_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcecharacteristic_modifiedonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcecharacteristic_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceCharacteristic> lk_bookableresourcecharacteristic_modifiedonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCharacteristic>("lk_bookableresourcecharacteristic_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcecharacteristic_modifiedonbehalfby");
				// This store is the only change the setter makes. The Changed notification that
				// follows is the point where readers of
				// lk_bookableresourcecharacteristic_modifiedonbehalfby see the new value.
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceCharacteristic>("lk_bookableresourcecharacteristic_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresourcecharacteristic_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcegroup_createdby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcegroup_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceGroup> lk_bookableresourcegroup_createdby
		{
			get
			{
				// BookableResourceGroup is the element type for the next four properties. Each
				// reads a separate entry keyed by its own lk_bookableresourcegroup_ name with a
				// null role.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceGroup>("lk_bookableresourcegroup_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcegroup_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceGroup>("lk_bookableresourcegroup_createdby", null, value);
				this.OnPropertyChanged("lk_bookableresourcegroup_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcegroup_createdonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcegroup_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceGroup> lk_bookableresourcegroup_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceGroup>("lk_bookableresourcegroup_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcegroup_createdonbehalfby");
				// Assigning to lk_bookableresourcegroup_createdonbehalfby changes no other group
				// relationship. Two properties given the same sequence still hold two independent
				// entries.
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceGroup>("lk_bookableresourcegroup_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresourcegroup_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcegroup_modifiedby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcegroup_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceGroup> lk_bookableresourcegroup_modifiedby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceGroup>("lk_bookableresourcegroup_modifiedby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcegroup_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceGroup>("lk_bookableresourcegroup_modifiedby", null, value);
				this.OnPropertyChanged("lk_bookableresourcegroup_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookableresourcegroup_modifiedonbehalfby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookableresourcegroup_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookableResourceGroup> lk_bookableresourcegroup_modifiedonbehalfby
		{
			get
			{
				// The same rule holds here: an unattached relationship reads as null, an attached
				// but empty one reads as an empty sequence.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookableResourceGroup>("lk_bookableresourcegroup_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookableresourcegroup_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookableResourceGroup>("lk_bookableresourcegroup_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_bookableresourcegroup_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, lk_bookingstatus_createdby
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_bookingstatus_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.BookingStatus> lk_bookingstatus_createdby
		{
			get
			{
				// BookingStatus records under lk_bookingstatus_createdby are read from this
				// entity's related-entities collection exactly like every property above, with the
				// name and a null role forming the key.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.BookingStatus>("lk_bookingstatus_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_bookingstatus_createdby");
				// The value replaces any earlier BookingStatus entry for this name and role, and
				// null removes it.
				this.SetRelatedEntities<BelleTix.Utils.CRM.BookingStatus>("lk_bookingstatus_createdby", null, value);
				// Completing the pattern, this notification follows the store, so code reacting to
				// it reads the BookingStatus sequence just assigned.
				this.OnPropertyChanged("lk_bookingstatus_createdby");
			}
		}
		
		#endregion
	}
}
