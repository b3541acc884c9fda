/*
 * Defines data-transfer shapes for promotional codes and PayPal plans. PromoCodesDTO describes one
 * code, or a batch to generate through Quantity, with its activation and end dates.
 * FilterPromoCodesDTO holds optional search criteria with from-to date pairs. PaypalPlanDTO nests
 * its payment definitions as a list.
 */
using System;
using System.Collections.Generic;

namespace SOMSightModels.PromoCodes
{
    public class PromoCodesDTO
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public int PlanId { get; set; }
        public int DurationDays { get; set; }
        /// <summary>How many codes to generate.</summary>
        public int Quantity { get; set; }
        public DateTime? ActivatedDate { get; set; }
        public DateTime? EndPromoCodeDate { get; set; }
        public int RemainingDays { get; set; }
    }

    public class FilterPromoCodesDTO
    {
        public string Code { get; set; }
        public string AssignedTo { get; set; }
        public string AssignedToMail { get; set; }
        /// <summary>
        /// Nullable like the four dates below, so a criterion left null can be told apart from an
        /// id of zero.
        /// </summary>
        public int? PlanId { get; set; }
        public DateTime? ActivatedDateInit { get; set; }
        public DateTime? ActivatedDateEnd { get; set; }
        public DateTime? EndPromoDateInit { get; set; }
        public DateTime? EndPromoDateEnd { get; set; }
        public bool AllTenant { get; set; }
        public Guid SelectedTenantId { get; set; }
    }
}

namespace SOMSightModels.Payment
{
    public class PaypalPlanDTO
    {
        public string PaypalPlanId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int RangePriceByPlanId { get; set; }
        public List<PaypalPaymentDefinitionDTO> PaymentDefinition { get; set; }
    }

    public class PaypalPaymentDefinitionDTO
    {
        public string PaypalPaymentDefinitionId { get; set; }
        public string Name { get; set; }
        /// <summary>PayPal's frequency: MONTH or YEAR.</summary>
        public string Frequency { get; set; }
        /// <summary>
        /// Amount is a string, so any arithmetic on it needs parsing first.
        /// </summary>
        public string Amount { get; set; }
        public string Currency { get; set; }
    }
}
