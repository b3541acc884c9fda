#pragma warning disable CS1591

namespace BelleTix.Utils.CRM
{
	public partial class SystemUser : Microsoft.Xrm.Sdk.Entity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		/// <summary>
		/// The schema name in this attribute lets the SDK map the property to its relationship. It
		/// must match, character for character, the literal used in the getter, the setter and both
		/// notifications below. Otherwise the attribute mapping and the stored-collection key would
		/// point at different relationships.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ratingmodel_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RatingModel> lk_ratingmodel_createdby
		{
			// The getter makes no server call of its own. It returns only the records of this
			// relationship that are already attached to this entity instance, whether from a
			// retrieve that included them or from an earlier assignment through the setter.
			get
			{
				// The null role argument makes the lookup key the relationship name with no
				// primary entity role. The setter passes the same null, so whatever it stores is
				// exactly what this line reads back.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RatingModel>("lk_ratingmodel_createdby", null);
			}
			// Assigning replaces the whole stored set for this relationship on this instance; it
			// does not merge with what was there. Because the property type is IEnumerable,
			// callers change membership by building a new sequence and assigning it, not by
			// mutating the result of the getter.
			set
			{
				// This runs before the write. At that moment the getter still yields the previous
				// records, so any code it runs can compare old and new.
				this.OnPropertyChanging("lk_ratingmodel_createdby");
				// The generic argument fixes the element type, so only RatingModel instances can
				// be stored under this key. For example, after assigning a list of two RatingModel
				// records, the getter returns those two.
				this.SetRelatedEntities<BelleTix.Utils.CRM.RatingModel>("lk_ratingmodel_createdby", null, value);
				// This runs only if SetRelatedEntities returns normally. If that call throws, the
				// changing notification has already run but this one never does, leaving listeners
				// with a change that was announced but not completed.
				this.OnPropertyChanged("lk_ratingmodel_createdby");
			}
		}
		
		/// <summary>
		/// RatingModel takes part in several relationships to the user, each with its own schema
		/// name. Each name is a separate key, so assigning through this property leaves the
		/// lk_ratingmodel_createdby set untouched.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ratingmodel_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RatingModel> lk_ratingmodel_createdonbehalfby
		{
			get
			{
				// Only records stored under lk_ratingmodel_createdonbehalfby are returned here,
				// even when the same RatingModel record is also attached under another
				// relationship name.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RatingModel>("lk_ratingmodel_createdonbehalfby", null);
			}
			set
			{
				// The literal passed to the notification equals the property's identifier.
				// Listeners that match notified names against property names depend on that
				// equality, so renaming one requires renaming the other.
				this.OnPropertyChanging("lk_ratingmodel_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RatingModel>("lk_ratingmodel_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_ratingmodel_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// The modifiedby and createdby relationships to RatingModel are distinct keys. Reading one
		/// never reflects an assignment made to the other on the same instance.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ratingmodel_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RatingModel> lk_ratingmodel_modifiedby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RatingModel>("lk_ratingmodel_modifiedby", null);
			}
			set
			{
				// Raised before the replacement, in the same order as every other setter here, so
				// listeners can rely on a consistent before-then-after sequence across all the
				// relationship properties of this entity.
				this.OnPropertyChanging("lk_ratingmodel_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RatingModel>("lk_ratingmodel_modifiedby", null, value);
				this.OnPropertyChanged("lk_ratingmodel_modifiedby");
			}
		}
		
		/// <summary>
		/// This is the last of the RatingModel relationships in this part of the class; the block
		/// that follows switches the element type to RatingValue.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ratingmodel_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RatingModel> lk_ratingmodel_modifiedonbehalfby
		{
			get
			{
				// Returns whatever is attached under this key. Until something has been attached,
				// there is nothing loaded to return for this relationship.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RatingModel>("lk_ratingmodel_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_ratingmodel_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RatingModel>("lk_ratingmodel_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_ratingmodel_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// From here the element type is RatingValue. Each property's generic argument must agree
		/// with its declared IEnumerable type, or the code would not compile.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ratingvalue_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RatingValue> lk_ratingvalue_createdby
		{
			get
			{
				// The records come back typed as RatingValue, so callers can use the early-bound
				// members without casting from the base entity type.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RatingValue>("lk_ratingvalue_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_ratingvalue_createdby");
				// Replacing this set affects only the lk_ratingvalue_createdby key. Other
				// RatingValue relationships stored on the same user instance keep their records.
				this.SetRelatedEntities<BelleTix.Utils.CRM.RatingValue>("lk_ratingvalue_createdby", null, value);
				this.OnPropertyChanged("lk_ratingvalue_createdby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ratingvalue_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RatingValue> lk_ratingvalue_createdonbehalfby
		{
			get
			{
				// Like every getter here, this reads local entity state only. Repeated calls
				// without an intervening assignment return the same stored set.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RatingValue>("lk_ratingvalue_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_ratingvalue_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RatingValue>("lk_ratingvalue_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_ratingvalue_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// Schema names are used exactly as they appear in the attribute, including case. Any
		/// change to the literal makes it address a different key than the one the SDK maps from
		/// the attribute.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ratingvalue_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RatingValue> lk_ratingvalue_modifiedby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RatingValue>("lk_ratingvalue_modifiedby", null);
			}
			set
			{
				// Before the replacement, so the previous RatingValue records are still visible to
				// anything this call runs.
				this.OnPropertyChanging("lk_ratingvalue_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RatingValue>("lk_ratingvalue_modifiedby", null, value);
				this.OnPropertyChanged("lk_ratingvalue_modifiedby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ratingvalue_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RatingValue> lk_ratingvalue_modifiedonbehalfby
		{
			get
			{
				// The null role is kept consistent with the setter. A lookup with a different role
				// would address a different key and miss records stored by this property.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RatingValue>("lk_ratingvalue_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_ratingvalue_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RatingValue>("lk_ratingvalue_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_ratingvalue_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// The element type switches to RecommendationModel. Four relationship names, each stored
		/// separately, link this type to the user.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recommendationmodel_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecommendationModel> lk_recommendationmodel_createdby
		{
			get
			{
				// The result is typed as RecommendationModel. Records attached under a different
				// relationship name do not appear here even when they are the same record.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecommendationModel>("lk_recommendationmodel_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recommendationmodel_createdby");
				// The value replaces the set stored under this key as a whole. Assigning an empty
				// sequence stores an empty set for this relationship.
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecommendationModel>("lk_recommendationmodel_createdby", null, value);
				this.OnPropertyChanged("lk_recommendationmodel_createdby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recommendationmodel_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecommendationModel> lk_recommendationmodel_createdonbehalfby
		{
			get
			{
				// Reads local state only. An assignment to lk_recommendationmodel_createdby on
				// this instance has no effect on what this returns.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecommendationModel>("lk_recommendationmodel_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recommendationmodel_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecommendationModel>("lk_recommendationmodel_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_recommendationmodel_createdonbehalfby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recommendationmodel_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecommendationModel> lk_recommendationmodel_modifiedby
		{
			get
			{
				// Returns the records attached under lk_recommendationmodel_modifiedby. The same
				// null role is used here and in the setter.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecommendationModel>("lk_recommendationmodel_modifiedby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recommendationmodel_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecommendationModel>("lk_recommendationmodel_modifiedby", null, value);
				this.OnPropertyChanged("lk_recommendationmodel_modifiedby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recommendationmodel_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecommendationModel> lk_recommendationmodel_modifiedonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecommendationModel>("lk_recommendationmodel_modifiedonbehalfby", null);
			}
			set
			{
				// Called first so the old RecommendationModel set is still readable;
				// OnPropertyChanged follows the replacement with the same name literal.
				this.OnPropertyChanging("lk_recommendationmodel_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecommendationModel>("lk_recommendationmodel_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_recommendationmodel_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// RecommendationModelVersion is a separate element type from RecommendationModel. Its
		/// relationships are separate keys even though the schema names share a prefix.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recommendationmodelversion_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecommendationModelVersion> lk_recommendationmodelversion_createdby
		{
			get
			{
				// The generic argument must stay RecommendationModelVersion to match the declared
				// property type. Records come back already typed.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecommendationModelVersion>("lk_recommendationmodelversion_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recommendationmodelversion_createdby");
				// Replaces only the lk_recommendationmodelversion_createdby set. This key is
				// independent of the lk_recommendationmodel_* keys above.
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecommendationModelVersion>("lk_recommendationmodelversion_createdby", null, value);
				this.OnPropertyChanged("lk_recommendationmodelversion_createdby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recommendationmodelversion_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecommendationModelVersion> lk_recommendationmodelversion_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecommendationModelVersion>("lk_recommendationmodelversion_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recommendationmodelversion_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecommendationModelVersion>("lk_recommendationmodelversion_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_recommendationmodelversion_createdonbehalfby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recommendationmodelversion_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecommendationModelVersion> lk_recommendationmodelversion_modifiedby
		{
			get
			{
				// Reads the set attached under lk_recommendationmodelversion_modifiedby with a
				// null role, mirroring the setter.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecommendationModelVersion>("lk_recommendationmodelversion_modifiedby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recommendationmodelversion_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecommendationModelVersion>("lk_recommendationmodelversion_modifiedby", null, value);
				this.OnPropertyChanged("lk_recommendationmodelversion_modifiedby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recommendationmodelversion_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecommendationModelVersion> lk_recommendationmodelversion_modifiedonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecommendationModelVersion>("lk_recommendationmodelversion_modifiedonbehalfby", null);
			}
			set
			{
				// Raised before the stored set changes, keeping the same before-then-after order
				// as the other properties.
				this.OnPropertyChanging("lk_recommendationmodelversion_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecommendationModelVersion>("lk_recommendationmodelversion_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_recommendationmodelversion_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// RecommendedDocument begins a new group of four relationships. Each has its own key and
		/// its own stored set.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recommendeddocument_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecommendedDocument> lk_recommendeddocument_createdby
		{
			get
			{
				// The result is typed as RecommendedDocument. Only records attached under this
				// exact schema name are included.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecommendedDocument>("lk_recommendeddocument_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recommendeddocument_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecommendedDocument>("lk_recommendeddocument_createdby", null, value);
				this.OnPropertyChanged("lk_recommendeddocument_createdby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recommendeddocument_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecommendedDocument> lk_recommendeddocument_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecommendedDocument>("lk_recommendeddocument_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recommendeddocument_createdonbehalfby");
				// Replaces the stored set for lk_recommendeddocument_createdonbehalfby. The
				// changing notification has already run and the changed one follows.
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecommendedDocument>("lk_recommendeddocument_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_recommendeddocument_createdonbehalfby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recommendeddocument_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecommendedDocument> lk_recommendeddocument_modifiedby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecommendedDocument>("lk_recommendeddocument_modifiedby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recommendeddocument_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecommendedDocument>("lk_recommendeddocument_modifiedby", null, value);
				this.OnPropertyChanged("lk_recommendeddocument_modifiedby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recommendeddocument_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecommendedDocument> lk_recommendeddocument_modifiedonbehalfby
		{
			get
			{
				// Reads local entity state. Assigning to the modifiedby property does not affect
				// this result.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecommendedDocument>("lk_recommendeddocument_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recommendeddocument_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecommendedDocument>("lk_recommendeddocument_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_recommendeddocument_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// RecurrenceRule is linked through four names whose spellings differ: two use
		/// recurrencerule and two use recurrencerulebase. Each literal is the key for its
		/// relationship and must be kept exactly as written.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recurrencerule_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecurrenceRule> lk_recurrencerule_createdby
		{
			get
			{
				// Returns only records stored under lk_recurrencerule_createdby. Records under
				// lk_recurrencerulebase_createdonbehalfby are a separate set, even though both are
				// typed RecurrenceRule.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecurrenceRule>("lk_recurrencerule_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recurrencerule_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecurrenceRule>("lk_recurrencerule_createdby", null, value);
				this.OnPropertyChanged("lk_recurrencerule_createdby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recurrencerule_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecurrenceRule> lk_recurrencerule_modifiedby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecurrenceRule>("lk_recurrencerule_modifiedby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recurrencerule_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecurrenceRule>("lk_recurrencerule_modifiedby", null, value);
				this.OnPropertyChanged("lk_recurrencerule_modifiedby");
			}
		}
		
		/// <summary>
		/// The literal here differs from the property two above only in its middle segment and role
		/// suffix. Mixing up the two spellings would read or write the wrong stored set.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recurrencerulebase_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecurrenceRule> lk_recurrencerulebase_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecurrenceRule>("lk_recurrencerulebase_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recurrencerulebase_createdonbehalfby");
				// Stores the value under the recurrencerulebase spelling. The getter above uses
				// the identical literal, so a value assigned here is read back there.
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecurrenceRule>("lk_recurrencerulebase_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_recurrencerulebase_createdonbehalfby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recurrencerulebase_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecurrenceRule> lk_recurrencerulebase_modifiedonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecurrenceRule>("lk_recurrencerulebase_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recurrencerulebase_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecurrenceRule>("lk_recurrencerulebase_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_recurrencerulebase_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// RecurringAppointmentMaster starts its own group of four relationships, each a separate
		/// key on this entity.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recurringappointmentmaster_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecurringAppointmentMaster> lk_recurringappointmentmaster_createdby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecurringAppointmentMaster>("lk_recurringappointmentmaster_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recurringappointmentmaster_createdby");
				// Replaces the lk_recurringappointmentmaster_createdby set as a whole. The other
				// three RecurringAppointmentMaster relationships are unaffected.
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecurringAppointmentMaster>("lk_recurringappointmentmaster_createdby", null, value);
				this.OnPropertyChanged("lk_recurringappointmentmaster_createdby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recurringappointmentmaster_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecurringAppointmentMaster> lk_recurringappointmentmaster_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecurringAppointmentMaster>("lk_recurringappointmentmaster_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recurringappointmentmaster_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecurringAppointmentMaster>("lk_recurringappointmentmaster_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_recurringappointmentmaster_createdonbehalfby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recurringappointmentmaster_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecurringAppointmentMaster> lk_recurringappointmentmaster_modifiedby
		{
			get
			{
				// Reads the records attached under lk_recurringappointmentmaster_modifiedby; the
				// null role matches the setter.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecurringAppointmentMaster>("lk_recurringappointmentmaster_modifiedby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recurringappointmentmaster_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecurringAppointmentMaster>("lk_recurringappointmentmaster_modifiedby", null, value);
				this.OnPropertyChanged("lk_recurringappointmentmaster_modifiedby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_recurringappointmentmaster_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RecurringAppointmentMaster> lk_recurringappointmentmaster_modifiedonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RecurringAppointmentMaster>("lk_recurringappointmentmaster_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_recurringappointmentmaster_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RecurringAppointmentMaster>("lk_recurringappointmentmaster_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_recurringappointmentmaster_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// RelationshipRole is linked through two relationships here, both on-behalf-of names, each
		/// stored independently.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_relationshiprole_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RelationshipRole> lk_relationshiprole_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RelationshipRole>("lk_relationshiprole_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_relationshiprole_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RelationshipRole>("lk_relationshiprole_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_relationshiprole_createdonbehalfby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_relationshiprole_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RelationshipRole> lk_relationshiprole_modifiedonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RelationshipRole>("lk_relationshiprole_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_relationshiprole_modifiedonbehalfby");
				// The generic argument keeps the stored set typed as RelationshipRole. The name
				// literal must match the attribute and getter of this property.
				this.SetRelatedEntities<BelleTix.Utils.CRM.RelationshipRole>("lk_relationshiprole_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_relationshiprole_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// RelationshipRoleMap is a different element type from RelationshipRole. Its relationship
		/// keys do not overlap with those above.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_relationshiprolemap_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RelationshipRoleMap> lk_relationshiprolemap_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RelationshipRoleMap>("lk_relationshiprolemap_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_relationshiprolemap_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RelationshipRoleMap>("lk_relationshiprolemap_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_relationshiprolemap_createdonbehalfby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_relationshiprolemap_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.RelationshipRoleMap> lk_relationshiprolemap_modifiedonbehalfby
		{
			get
			{
				// Returns only records attached under lk_relationshiprolemap_modifiedonbehalfby;
				// the createdonbehalfby set is read by the property above.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.RelationshipRoleMap>("lk_relationshiprolemap_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_relationshiprolemap_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.RelationshipRoleMap>("lk_relationshiprolemap_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_relationshiprolemap_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// Report is linked through four names: two with the report prefix and two with reportbase.
		/// All four are typed Report but are stored as four separate sets.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_report_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Report> lk_report_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Report>("lk_report_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_report_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Report>("lk_report_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_report_createdonbehalfby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_report_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Report> lk_report_modifiedonbehalfby
		{
			get
			{
				// Reads the lk_report_modifiedonbehalfby set only. Records attached under
				// lk_reportbase_modifiedby are not merged in.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Report>("lk_report_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_report_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Report>("lk_report_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_report_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// The reportbase spelling is part of the key. The attribute, getter, setter and
		/// notification literals must all keep it.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_reportbase_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Report> lk_reportbase_createdby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Report>("lk_reportbase_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_reportbase_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Report>("lk_reportbase_createdby", null, value);
				this.OnPropertyChanged("lk_reportbase_createdby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_reportbase_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Report> lk_reportbase_modifiedby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Report>("lk_reportbase_modifiedby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_reportbase_modifiedby");
				// Replaces the stored lk_reportbase_modifiedby set. OnPropertyChanging has already
				// run with the same literal, and OnPropertyChanged follows.
				this.SetRelatedEntities<BelleTix.Utils.CRM.Report>("lk_reportbase_modifiedby", null, value);
				this.OnPropertyChanged("lk_reportbase_modifiedby");
			}
		}
		
		/// <summary>
		/// ReportCategory relationships use two spellings, reportcategory for the on-behalf-of
		/// names and reportcategorybase for createdby. Each is its own key.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_reportcategory_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ReportCategory> lk_reportcategory_createdonbehalfby
		{
			get
			{
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ReportCategory>("lk_reportcategory_createdonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_reportcategory_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ReportCategory>("lk_reportcategory_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_reportcategory_createdonbehalfby");
			}
		}
		
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_reportcategory_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ReportCategory> lk_reportcategory_modifiedonbehalfby
		{
			get
			{
				// Reads local state under lk_reportcategory_modifiedonbehalfby with a null role.
				// It does not see records assigned through lk_reportcategorybase_createdby.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ReportCategory>("lk_reportcategory_modifiedonbehalfby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_reportcategory_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ReportCategory>("lk_reportcategory_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_reportcategory_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// This is the last relationship in this part of the class. Its key carries the
		/// reportcategorybase spelling, which the accessor literals below repeat exactly.
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_reportcategorybase_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ReportCategory> lk_reportcategorybase_createdby
		{
			get
			{
				// Returns the ReportCategory records attached under
				// lk_reportcategorybase_createdby, already typed, without contacting the server.
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ReportCategory>("lk_reportcategorybase_createdby", null);
			}
			set
			{
				this.OnPropertyChanging("lk_reportcategorybase_createdby");
				// Replaces the stored set for this key. As in every setter here, the changing call
				// comes before this line and the changed call after it, both with the same
				// literal.
				this.SetRelatedEntities<BelleTix.Utils.CRM.ReportCategory>("lk_reportcategorybase_createdby", null, value);
				this.OnPropertyChanged("lk_reportcategorybase_createdby");
			}
		}
	}
}
#pragma warning restore CS1591
