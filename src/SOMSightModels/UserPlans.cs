using System;
using System.Collections.Generic;
using SOMSightModels.Payment;
using SOMSightModels.Users;

namespace SOMSightModels.Payment
{
    public enum SOMSightPlanStatus
    {
        Active = 1,
        Inactive = 2,
        Disabled = 3
    }

    /// <summary>The state of a paid PayPal billing agreement; any other state reads as unpaid.</summary>
    public enum PaypalBillingAgreementStatus
    {
        Active
    }
}

namespace SOMSightModels
{
    /// <summary>A plan a user took: a PayPal plan with its billing agreement, or a promotional code.</summary>
    public class NS_TblUserPlan
    {
        public int Id { get; set; }
        public Guid UserId { get; set; }
        public int? PlanId { get; set; }
        public NS_TblPaypalPlan Plan { get; set; }
        public long? PromotionalCodeId { get; set; }
        public NS_TblPromoCodes PromotionalCode { get; set; }
        public string BillingAgreementId { get; set; }
        public SOMSightPlanStatus Status { get; set; }
    }

    public class NS_TblPaypalPlan
    {
        public int Id { get; set; }
        public string PaypalPlanId { get; set; }
        public string Name { get; set; }
        public int RangePriceByPlanId { get; set; }
        public NS_TblRangePriceByPlan RangePriceByPlan { get; set; }
        public List<NS_TblPaypalPaymentDefinition> NS_TblPaypalPaymentDefinition { get; set; }
    }

    public class NS_TblPaypalPaymentDefinition
    {
        public int Id { get; set; }
    }

    public class NS_TblPromoCodes
    {
        public long Id { get; set; }
        public Guid TenantId { get; set; }
        public string Code { get; set; }
        public int PlanId { get; set; }
        public NS_TblSOMSightPlan Plan { get; set; }
        public bool Status { get; set; }
        /// <summary>How long the code lasts once assigned: EndPromoCodeDate is then set that many days ahead.</summary>
        public int DurationDays { get; set; }
        public Guid CreatedById { get; set; }
        public Guid? AssignedToId { get; set; }
        public User AssignedTo { get; set; }
        public Guid? ActivatedById { get; set; }
        public DateTime? ActivatedDate { get; set; }
        public DateTime? EndPromoCodeDate { get; set; }
        public Guid? UpdatedById { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    public class NS_tblIndustry
    {
        public int Id { get; set; }
    }
}
