namespace BelleTix.Utils.CRM
{
	/// <summary>
	/// 'DataPerformance'.<br />
	/// List of metrics for Dataverse
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	[Microsoft.Xrm.Sdk.Client.EntityLogicalNameAttribute("dataperformance")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "8.1.0.239")]
	public class DataPerformance : Microsoft.Xrm.Sdk.Entity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		/// <summary>
		/// Default Constructor.
		/// </summary>
		public DataPerformance() : 
				base(EntityLogicalName)
		{
		}
		
		public const string EntityLogicalName = "dataperformance";
		
		public const int EntityTypeCode = 4450;
		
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
        /// 'anyoptimizationapplied'.<br />
        /// Display whether the optimization has been applied
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("anyoptimizationapplied")]
        public System.Nullable<bool> AnyOptimizationApplied
        {
			get
			{
                return this.GetAttributeValue<System.Nullable<bool>>("anyoptimizationapplied");
            }
		}

        /// <summary>
        /// 'anyoptimizationavailable'.<br />
        /// Display whether there is another optimization available
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("anyoptimizationavailable")]
        public System.Nullable<bool> AnyOptimizationAvailable
        {
			get
			{
                return this.GetAttributeValue<System.Nullable<bool>>("anyoptimizationavailable");
            }
		}

        /// <summary>
        /// 'component'.<br />
        /// Display the list of components available
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("component")]
        public string Component
        {
			get
			{
                return this.GetAttributeValue<string>("component");
            }
		}

        /// <summary>
        /// 'count'.<br />
        /// Display the number of events measured
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("count")]
        public System.Nullable<int> Count
        {
			get
			{
                return this.GetAttributeValue<System.Nullable<int>>("count");
            }
		}

        /// <summary>
        /// Unique identifier for DataPerformance.
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("dataperformanceid")]
        public System.Nullable<System.Guid> DataPerformanceId
        {
			get
			{
                return this.GetAttributeValue<System.Nullable<System.Guid>>("dataperformanceid");
            }
			set
			{
				this.OnPropertyChanging("DataPerformanceId");
                this.SetAttributeValue("dataperformanceid", value);
				if (value.HasValue)
				{
					base.Id = value.Value;
				}
				else
				{
					base.Id = System.Guid.Empty;
				}
				this.OnPropertyChanged("DataPerformanceId");
			}
		}
		
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("dataperformanceid")]
		public override System.Guid Id
		{
			get
			{
				return base.Id;
			}
			set
			{
				this.DataPerformanceId = value;
			}
		}

        /// <summary>
        /// 'entity'.<br />
        /// Display the logname of the entity
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("entity")]
        public string Entity
        {
			get
			{
                return this.GetAttributeValue<string>("entity");
            }
		}

        /// <summary>
        /// 'estimatedoptimizationimpact'.<br />
        /// Display the estimate of the optimization impact in duration (s)
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("estimatedoptimizationimpact")]
        public System.Nullable<decimal> EstimatedOptimizationImpact
        {
			get
			{
                return this.GetAttributeValue<System.Nullable<decimal>>("estimatedoptimizationimpact");
            }
		}

        /// <summary>
        /// 'executionperiod'.<br />
        /// Display the time range where the counters were calculated
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("executionperiod")]
        public string ExecutionPeriod
        {
			get
			{
                return this.GetAttributeValue<string>("executionperiod");
            }
		}

        /// <summary>
        /// 'lastactionresult'.<br />
        /// Display the result of the last action
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("lastactionresult")]
        public string LastActionResult
        {
			get
			{
                return this.GetAttributeValue<string>("lastactionresult");
            }
		}

        /// <summary>
        /// 'lastoptimizationdate'.<br />
        /// Display the last date when one optimization has been applied
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("lastoptimizationdate")]
        public System.Nullable<System.DateTime> LastOptimizationDate
        {
			get
			{
                return this.GetAttributeValue<System.Nullable<System.DateTime>>("lastoptimizationdate");
            }
		}

        /// <summary>
        /// 'maxtime'.<br />
        /// Display the max time used to measure the events (ms)
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("maxtime")]
        public System.Nullable<decimal> MaxTime
        {
			get
			{
                return this.GetAttributeValue<System.Nullable<decimal>>("maxtime");
            }
		}

        /// <summary>
        /// 'mediantime'.<br />
        /// Display the median time used to measure the events (ms)
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("mediantime")]
        public System.Nullable<decimal> MedianTime
        {
			get
			{
                return this.GetAttributeValue<System.Nullable<decimal>>("mediantime");
            }
		}

        /// <summary>
        /// 'mintime'.<br />
        /// Display the min time used to measure the events (ms)
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("mintime")]
        public System.Nullable<decimal> MinTime
        {
			get
			{
                return this.GetAttributeValue<System.Nullable<decimal>>("mintime");
            }
		}

        /// <summary>
        /// 'operation'.<br />
        /// Display the name of the operation
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("operation")]
        public string Operation
        {
			get
			{
                return this.GetAttributeValue<string>("operation");
            }
		}

        /// <summary>
        /// 'optimizationstatus'.<br />
        /// Display the status of the optimization
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("optimizationstatus")]
        public string OptimizationStatus
        {
			get
			{
                return this.GetAttributeValue<string>("optimizationstatus");
            }
		}

        /// <summary>
        /// 'optimizationstorage'.<br />
        /// Display the storage cost of the optimization in MB.
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("optimizationstorage")]
        public System.Nullable<decimal> OptimizationStorage
        {
			get
			{
                return this.GetAttributeValue<System.Nullable<decimal>>("optimizationstorage");
            }
		}

        /// <summary>
        /// '_organizationid_value'.
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("organizationid")]
        public Microsoft.Xrm.Sdk.EntityReference OrganizationId
        {
			get
			{
                return this.GetAttributeValue<Microsoft.Xrm.Sdk.EntityReference>("organizationid");
            }
		}

        /// <summary>
        /// 'realizedoptimizationimpact'.<br />
        /// Display the level of realization of the optimization impact
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("realizedoptimizationimpact")]
        public string RealizedOptimizationImpact
        {
			get
			{
                return this.GetAttributeValue<string>("realizedoptimizationimpact");
            }
		}

        /// <summary>
        /// 'solution'.<br />
        /// Display the name of the solution.
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("solution")]
        public string Solution
        {
			get
			{
                return this.GetAttributeValue<string>("solution");
            }
		}

        /// <summary>
        /// 'weight'.<br />
        /// Display the total weight of the event in this row
        /// </summary>
        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("weight")]
        public System.Nullable<decimal> Weight
        {
			get
			{
                return this.GetAttributeValue<System.Nullable<decimal>>("weight");
            }
		}
		
		/// <summary>
		/// N:1, 'lk_dataperformance_organizationid'
		/// </summary>
		[Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("organizationid")]
		[Microsoft.Xrm.Sdk.RelationshipSchemaNameAttribute("lk_dataperformance_organizationid")]
		public BelleTix.Utils.CRM.Organization lk_dataperformance_organizationid
		{
			get
			{
				return this.GetRelatedEntity<BelleTix.Utils.CRM.Organization>("lk_dataperformance_organizationid", null);
			}
		}
	}
}
