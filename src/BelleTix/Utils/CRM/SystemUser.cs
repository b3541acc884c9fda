namespace BelleTix.Utils.CRM{
		
	/// <summary>
	/// 'SystemUser'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	[Microsoft.Xrm.Sdk.Client.EntityLogicalNameAttribute("systemuser")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "8.1.0.239")]
	public partial class SystemUser : Microsoft.Xrm.Sdk.Entity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
		
		/// <summary>
		/// 1:N, 'lk_channelaccessprofile_createdonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_channelaccessprofile_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ChannelAccessProfile> lk_channelaccessprofile_createdonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ChannelAccessProfile>("lk_channelaccessprofile_createdonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_channelaccessprofile_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ChannelAccessProfile>("lk_channelaccessprofile_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_channelaccessprofile_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_channelaccessprofile_modifiedby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_channelaccessprofile_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ChannelAccessProfile> lk_channelaccessprofile_modifiedby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ChannelAccessProfile>("lk_channelaccessprofile_modifiedby", null);
			}
			set {
				this.OnPropertyChanging("lk_channelaccessprofile_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ChannelAccessProfile>("lk_channelaccessprofile_modifiedby", null, value);
				this.OnPropertyChanged("lk_channelaccessprofile_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_channelaccessprofile_modifiedonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_channelaccessprofile_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ChannelAccessProfile> lk_channelaccessprofile_modifiedonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ChannelAccessProfile>("lk_channelaccessprofile_modifiedonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_channelaccessprofile_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ChannelAccessProfile>("lk_channelaccessprofile_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_channelaccessprofile_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_ChannelProperty_createdby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ChannelProperty_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ChannelProperty> lk_ChannelProperty_createdby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ChannelProperty>("lk_ChannelProperty_createdby", null);
			}
			set {
				this.OnPropertyChanging("lk_ChannelProperty_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ChannelProperty>("lk_ChannelProperty_createdby", null, value);
				this.OnPropertyChanged("lk_ChannelProperty_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_ChannelProperty_createdonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ChannelProperty_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ChannelProperty> lk_ChannelProperty_createdonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ChannelProperty>("lk_ChannelProperty_createdonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_ChannelProperty_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ChannelProperty>("lk_ChannelProperty_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_ChannelProperty_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_ChannelProperty_modifiedby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ChannelProperty_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ChannelProperty> lk_ChannelProperty_modifiedby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ChannelProperty>("lk_ChannelProperty_modifiedby", null);
			}
			set {
				this.OnPropertyChanging("lk_ChannelProperty_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ChannelProperty>("lk_ChannelProperty_modifiedby", null, value);
				this.OnPropertyChanged("lk_ChannelProperty_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_ChannelProperty_modifiedonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ChannelProperty_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ChannelProperty> lk_ChannelProperty_modifiedonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ChannelProperty>("lk_ChannelProperty_modifiedonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_ChannelProperty_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ChannelProperty>("lk_ChannelProperty_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_ChannelProperty_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_ChannelPropertyGroup_createdby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ChannelPropertyGroup_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ChannelPropertyGroup> lk_ChannelPropertyGroup_createdby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ChannelPropertyGroup>("lk_ChannelPropertyGroup_createdby", null);
			}
			set {
				this.OnPropertyChanging("lk_ChannelPropertyGroup_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ChannelPropertyGroup>("lk_ChannelPropertyGroup_createdby", null, value);
				this.OnPropertyChanged("lk_ChannelPropertyGroup_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_ChannelPropertyGroup_createdonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ChannelPropertyGroup_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ChannelPropertyGroup> lk_ChannelPropertyGroup_createdonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ChannelPropertyGroup>("lk_ChannelPropertyGroup_createdonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_ChannelPropertyGroup_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ChannelPropertyGroup>("lk_ChannelPropertyGroup_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_ChannelPropertyGroup_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_ChannelPropertyGroup_modifiedby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ChannelPropertyGroup_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ChannelPropertyGroup> lk_ChannelPropertyGroup_modifiedby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ChannelPropertyGroup>("lk_ChannelPropertyGroup_modifiedby", null);
			}
			set {
				this.OnPropertyChanging("lk_ChannelPropertyGroup_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ChannelPropertyGroup>("lk_ChannelPropertyGroup_modifiedby", null, value);
				this.OnPropertyChanged("lk_ChannelPropertyGroup_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_ChannelPropertyGroup_modifiedonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_ChannelPropertyGroup_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ChannelPropertyGroup> lk_ChannelPropertyGroup_modifiedonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ChannelPropertyGroup>("lk_ChannelPropertyGroup_modifiedonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_ChannelPropertyGroup_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ChannelPropertyGroup>("lk_ChannelPropertyGroup_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_ChannelPropertyGroup_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_characteristic_createdby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_characteristic_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Characteristic> lk_characteristic_createdby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Characteristic>("lk_characteristic_createdby", null);
			}
			set {
				this.OnPropertyChanging("lk_characteristic_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Characteristic>("lk_characteristic_createdby", null, value);
				this.OnPropertyChanged("lk_characteristic_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_characteristic_createdonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_characteristic_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Characteristic> lk_characteristic_createdonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Characteristic>("lk_characteristic_createdonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_characteristic_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Characteristic>("lk_characteristic_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_characteristic_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_characteristic_modifiedby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_characteristic_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Characteristic> lk_characteristic_modifiedby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Characteristic>("lk_characteristic_modifiedby", null);
			}
			set {
				this.OnPropertyChanging("lk_characteristic_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Characteristic>("lk_characteristic_modifiedby", null, value);
				this.OnPropertyChanged("lk_characteristic_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_characteristic_modifiedonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_characteristic_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Characteristic> lk_characteristic_modifiedonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Characteristic>("lk_characteristic_modifiedonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_characteristic_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Characteristic>("lk_characteristic_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_characteristic_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_columnmapping_createdby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_columnmapping_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ColumnMapping> lk_columnmapping_createdby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ColumnMapping>("lk_columnmapping_createdby", null);
			}
			set {
				this.OnPropertyChanging("lk_columnmapping_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ColumnMapping>("lk_columnmapping_createdby", null, value);
				this.OnPropertyChanged("lk_columnmapping_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_columnmapping_createdonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_columnmapping_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ColumnMapping> lk_columnmapping_createdonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ColumnMapping>("lk_columnmapping_createdonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_columnmapping_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ColumnMapping>("lk_columnmapping_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_columnmapping_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_columnmapping_modifiedby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_columnmapping_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ColumnMapping> lk_columnmapping_modifiedby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ColumnMapping>("lk_columnmapping_modifiedby", null);
			}
			set {
				this.OnPropertyChanging("lk_columnmapping_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ColumnMapping>("lk_columnmapping_modifiedby", null, value);
				this.OnPropertyChanged("lk_columnmapping_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_columnmapping_modifiedonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_columnmapping_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ColumnMapping> lk_columnmapping_modifiedonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ColumnMapping>("lk_columnmapping_modifiedonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_columnmapping_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ColumnMapping>("lk_columnmapping_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_columnmapping_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_competitor_createdonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_competitor_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Competitor> lk_competitor_createdonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Competitor>("lk_competitor_createdonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_competitor_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Competitor>("lk_competitor_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_competitor_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_competitor_modifiedonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_competitor_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Competitor> lk_competitor_modifiedonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Competitor>("lk_competitor_modifiedonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_competitor_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Competitor>("lk_competitor_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_competitor_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_competitorbase_createdby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_competitorbase_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Competitor> lk_competitorbase_createdby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Competitor>("lk_competitorbase_createdby", null);
			}
			set {
				this.OnPropertyChanging("lk_competitorbase_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Competitor>("lk_competitorbase_createdby", null, value);
				this.OnPropertyChanged("lk_competitorbase_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_competitorbase_modifiedby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_competitorbase_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Competitor> lk_competitorbase_modifiedby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Competitor>("lk_competitorbase_modifiedby", null);
			}
			set {
				this.OnPropertyChanging("lk_competitorbase_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Competitor>("lk_competitorbase_modifiedby", null, value);
				this.OnPropertyChanged("lk_competitorbase_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_connectionbase_createdonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_connectionbase_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Connection> lk_connectionbase_createdonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Connection>("lk_connectionbase_createdonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_connectionbase_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Connection>("lk_connectionbase_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_connectionbase_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_connectionbase_modifiedonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_connectionbase_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Connection> lk_connectionbase_modifiedonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Connection>("lk_connectionbase_modifiedonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_connectionbase_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Connection>("lk_connectionbase_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_connectionbase_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_connectionrolebase_createdonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_connectionrolebase_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ConnectionRole> lk_connectionrolebase_createdonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ConnectionRole>("lk_connectionrolebase_createdonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_connectionrolebase_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ConnectionRole>("lk_connectionrolebase_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_connectionrolebase_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_connectionrolebase_modifiedonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_connectionrolebase_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ConnectionRole> lk_connectionrolebase_modifiedonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ConnectionRole>("lk_connectionrolebase_modifiedonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_connectionrolebase_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ConnectionRole>("lk_connectionrolebase_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_connectionrolebase_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_constraintbasedgroup_createdby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_constraintbasedgroup_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ConstraintBasedGroup> lk_constraintbasedgroup_createdby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ConstraintBasedGroup>("lk_constraintbasedgroup_createdby", null);
			}
			set {
				this.OnPropertyChanging("lk_constraintbasedgroup_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ConstraintBasedGroup>("lk_constraintbasedgroup_createdby", null, value);
				this.OnPropertyChanged("lk_constraintbasedgroup_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_constraintbasedgroup_createdonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_constraintbasedgroup_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ConstraintBasedGroup> lk_constraintbasedgroup_createdonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ConstraintBasedGroup>("lk_constraintbasedgroup_createdonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_constraintbasedgroup_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ConstraintBasedGroup>("lk_constraintbasedgroup_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_constraintbasedgroup_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_constraintbasedgroup_modifiedby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_constraintbasedgroup_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ConstraintBasedGroup> lk_constraintbasedgroup_modifiedby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ConstraintBasedGroup>("lk_constraintbasedgroup_modifiedby", null);
			}
			set {
				this.OnPropertyChanging("lk_constraintbasedgroup_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ConstraintBasedGroup>("lk_constraintbasedgroup_modifiedby", null, value);
				this.OnPropertyChanged("lk_constraintbasedgroup_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_constraintbasedgroup_modifiedonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_constraintbasedgroup_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ConstraintBasedGroup> lk_constraintbasedgroup_modifiedonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ConstraintBasedGroup>("lk_constraintbasedgroup_modifiedonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_constraintbasedgroup_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ConstraintBasedGroup>("lk_constraintbasedgroup_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_constraintbasedgroup_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_contact_createdonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_contact_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Contact> lk_contact_createdonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Contact>("lk_contact_createdonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_contact_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Contact>("lk_contact_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_contact_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_contact_modifiedonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_contact_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Contact> lk_contact_modifiedonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Contact>("lk_contact_modifiedonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_contact_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Contact>("lk_contact_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_contact_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_contactbase_createdby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_contactbase_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Contact> lk_contactbase_createdby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Contact>("lk_contactbase_createdby", null);
			}
			set {
				this.OnPropertyChanging("lk_contactbase_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Contact>("lk_contactbase_createdby", null, value);
				this.OnPropertyChanged("lk_contactbase_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_contactbase_modifiedby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_contactbase_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Contact> lk_contactbase_modifiedby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Contact>("lk_contactbase_modifiedby", null);
			}
			set {
				this.OnPropertyChanging("lk_contactbase_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Contact>("lk_contactbase_modifiedby", null, value);
				this.OnPropertyChanged("lk_contactbase_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_contract_createdonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_contract_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Contract> lk_contract_createdonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Contract>("lk_contract_createdonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_contract_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Contract>("lk_contract_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_contract_createdonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_contract_modifiedonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_contract_modifiedonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Contract> lk_contract_modifiedonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Contract>("lk_contract_modifiedonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_contract_modifiedonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Contract>("lk_contract_modifiedonbehalfby", null, value);
				this.OnPropertyChanged("lk_contract_modifiedonbehalfby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_contractbase_createdby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_contractbase_createdby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Contract> lk_contractbase_createdby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Contract>("lk_contractbase_createdby", null);
			}
			set {
				this.OnPropertyChanging("lk_contractbase_createdby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Contract>("lk_contractbase_createdby", null, value);
				this.OnPropertyChanged("lk_contractbase_createdby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_contractbase_modifiedby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_contractbase_modifiedby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.Contract> lk_contractbase_modifiedby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.Contract>("lk_contractbase_modifiedby", null);
			}
			set {
				this.OnPropertyChanging("lk_contractbase_modifiedby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.Contract>("lk_contractbase_modifiedby", null, value);
				this.OnPropertyChanged("lk_contractbase_modifiedby");
			}
		}
		
		/// <summary>
		/// 1:N, 'lk_contractdetail_createdonbehalfby'
		/// </summary>
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_contractdetail_createdonbehalfby")]
		public System.Collections.Generic.IEnumerable<BelleTix.Utils.CRM.ContractDetail> lk_contractdetail_createdonbehalfby {
			get {
				return this.GetRelatedEntities<BelleTix.Utils.CRM.ContractDetail>("lk_contractdetail_createdonbehalfby", null);
			}
			set {
				this.OnPropertyChanging("lk_contractdetail_createdonbehalfby");
				this.SetRelatedEntities<BelleTix.Utils.CRM.ContractDetail>("lk_contractdetail_createdonbehalfby", null, value);
				this.OnPropertyChanged("lk_contractdetail_createdonbehalfby");
			}
		}
	}
}
