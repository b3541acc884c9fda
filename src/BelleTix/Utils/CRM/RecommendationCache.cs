namespace BelleTix.Utils.CRM
{
	/// <summary>
	/// 'recommendationcache'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	[Microsoft.Xrm.Sdk.Client.EntityLogicalNameAttribute("recommendationcache")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "8.1.0.239")]
	public class RecommendationCache : Microsoft.Xrm.Sdk.Entity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		/// <summary>
		/// Default Constructor.
		/// </summary>
		public RecommendationCache() : 
				base(EntityLogicalName)
		{
		}
		
		public const string EntityLogicalName = "recommendationcache";
		
		public const int EntityTypeCode = 9938;
		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		private void OnPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void OnPropertyChanging(string propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Unique identifier for Additional Data (Price Level) associated with Recommendation Cache.
		/// </summary>
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("additionaldatarecordid")]
		public Microsoft.Xrm.Sdk.EntityReference AdditionalDataRecordId
		{
			get
			{
				return this.GetAttributeValue<Microsoft.Xrm.Sdk.EntityReference>("additionaldatarecordid");
			}
			set
			{
				this.OnPropertyChanging("AdditionalDataRecordId");
				this.SetAttributeValue("additionaldatarecordid", value);
				this.OnPropertyChanged("AdditionalDataRecordId");
			}
		}
		
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("isrecommendationactive")]
		public System.Nullable<bool> IsRecommendationActive
		{
			get
			{
				return this.GetAttributeValue<System.Nullable<bool>>("isrecommendationactive");
			}
			set
			{
				this.OnPropertyChanging("IsRecommendationActive");
				this.SetAttributeValue("isrecommendationactive", value);
				this.OnPropertyChanged("IsRecommendationActive");
			}
		}
		
		/// <summary>
		/// Unique identifier for Item associated with Recommendation Cache.
		/// </summary>
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("itemid")]
		public Microsoft.Xrm.Sdk.EntityReference ItemId
		{
			get
			{
				return this.GetAttributeValue<Microsoft.Xrm.Sdk.EntityReference>("itemid");
			}
			set
			{
				this.OnPropertyChanging("ItemId");
				this.SetAttributeValue("itemid", value);
				this.OnPropertyChanged("ItemId");
			}
		}
		
		/// <summary>
		/// Unique identifier for entity instances
		/// </summary>
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("RecommendationCacheid")]
		public System.Nullable<System.Guid> RecommendationCacheId
		{
			get
			{
				return this.GetAttributeValue<System.Nullable<System.Guid>>("RecommendationCacheid");
			}
			set
			{
				this.OnPropertyChanging("RecommendationCacheId");
				this.SetAttributeValue("RecommendationCacheid", value);
				if (value.HasValue)
				{
					base.Id = value.Value;
				}
				else
				{
					base.Id = System.Guid.Empty;
				}
				this.OnPropertyChanged("RecommendationCacheId");
			}
		}
		
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("RecommendationCacheid")]
		public override System.Guid Id
		{
			get
			{
				return base.Id;
			}
			set
			{
				this.RecommendationCacheId = value;
			}
		}
		
		/// <summary>
		/// Unique identifier for Recommendation Model associated with Recommendation Cache.
		/// </summary>
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("recommendationmodelid")]
		public Microsoft.Xrm.Sdk.EntityReference RecommendationModelId
		{
			get
			{
				return this.GetAttributeValue<Microsoft.Xrm.Sdk.EntityReference>("recommendationmodelid");
			}
			set
			{
				this.OnPropertyChanging("RecommendationModelId");
				this.SetAttributeValue("recommendationmodelid", value);
				this.OnPropertyChanged("RecommendationModelId");
			}
		}
		
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("recommendationrating")]
		public System.Nullable<decimal> RecommendationRating
		{
			get
			{
				return this.GetAttributeValue<System.Nullable<decimal>>("recommendationrating");
			}
			set
			{
				this.OnPropertyChanging("RecommendationRating");
				this.SetAttributeValue("recommendationrating", value);
				this.OnPropertyChanged("RecommendationRating");
			}
		}
		
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("recommendationsource")]
		public Microsoft.Xrm.Sdk.OptionSetValue RecommendationSource
		{
			get
			{
				return this.GetAttributeValue<Microsoft.Xrm.Sdk.OptionSetValue>("recommendationsource");
			}
			set
			{
				this.OnPropertyChanging("RecommendationSource");
				this.SetAttributeValue("recommendationsource", value);
				this.OnPropertyChanged("RecommendationSource");
			}
		}
		
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("recommendationtype")]
		public Microsoft.Xrm.Sdk.OptionSetValue RecommendationType
		{
			get
			{
				return this.GetAttributeValue<Microsoft.Xrm.Sdk.OptionSetValue>("recommendationtype");
			}
			set
			{
				this.OnPropertyChanging("RecommendationType");
				this.SetAttributeValue("recommendationtype", value);
				this.OnPropertyChanged("RecommendationType");
			}
		}
		
		/// <summary>
		/// Unique identifier for Item associated with Recommendation Cache.
		/// </summary>
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("recommendeditemid")]
		public Microsoft.Xrm.Sdk.EntityReference RecommendedItemId
		{
			get
			{
				return this.GetAttributeValue<Microsoft.Xrm.Sdk.EntityReference>("recommendeditemid");
			}
			set
			{
				this.OnPropertyChanging("RecommendedItemId");
				this.SetAttributeValue("recommendeditemid", value);
				this.OnPropertyChanged("RecommendedItemId");
			}
		}
		
		/// <summary>
		/// N:1, Product_RecommendationCache_ItemId
		/// </summary>
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("itemid")]
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("Product_RecommendationCache_ItemId")]
		public Product Product_RecommendationCache_ItemId
		{
			get
			{
				return this.GetRelatedEntity<Product>("Product_RecommendationCache_ItemId", null);
			}
			set
			{
				this.OnPropertyChanging("Product_RecommendationCache_ItemId");
				this.SetRelatedEntity<Product>("Product_RecommendationCache_ItemId", null, value);
				this.OnPropertyChanged("Product_RecommendationCache_ItemId");
			}
		}
		
		/// <summary>
		/// N:1, Product_RecommendationCache_RecommendedItemId
		/// </summary>
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("recommendeditemid")]
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("Product_RecommendationCache_RecommendedItemId")]
		public Product Product_RecommendationCache_RecommendedItemId
		{
			get
			{
				return this.GetRelatedEntity<Product>("Product_RecommendationCache_RecommendedItemId", null);
			}
			set
			{
				this.OnPropertyChanging("Product_RecommendationCache_RecommendedItemId");
				this.SetRelatedEntity<Product>("Product_RecommendationCache_RecommendedItemId", null, value);
				this.OnPropertyChanged("Product_RecommendationCache_RecommendedItemId");
			}
		}
		
		/// <summary>
		/// N:1, ProductPriceLevel_RecommendationCache_AdditionalDataRecordId
		/// </summary>
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("additionaldatarecordid")]
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("ProductPriceLevel_RecommendationCache_AdditionalDataRecordId")]
		public ProductPriceLevel ProductPriceLevel_RecommendationCache_AdditionalDataRecordId
		{
			get
			{
				return this.GetRelatedEntity<ProductPriceLevel>("ProductPriceLevel_RecommendationCache_AdditionalDataRecordId", null);
			}
			set
			{
				this.OnPropertyChanging("ProductPriceLevel_RecommendationCache_AdditionalDataRecordId");
				this.SetRelatedEntity<ProductPriceLevel>("ProductPriceLevel_RecommendationCache_AdditionalDataRecordId", null, value);
				this.OnPropertyChanged("ProductPriceLevel_RecommendationCache_AdditionalDataRecordId");
			}
		}
		
		/// <summary>
		/// N:1, RecommendationModel_RecommendationCache
		/// </summary>
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("recommendationmodelid")]
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("RecommendationModel_RecommendationCache")]
		public RecommendationModel RecommendationModel_RecommendationCache
		{
			get
			{
				return this.GetRelatedEntity<RecommendationModel>("RecommendationModel_RecommendationCache", null);
			}
			set
			{
				this.OnPropertyChanging("RecommendationModel_RecommendationCache");
				this.SetRelatedEntity<RecommendationModel>("RecommendationModel_RecommendationCache", null, value);
				this.OnPropertyChanged("RecommendationModel_RecommendationCache");
			}
		}
	}
}
