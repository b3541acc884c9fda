/*
 * Defines the payment-cycle enum and the plan-related entity and DTO shapes: plans, device-count
 * ranges, prices per plan, range and cycle, plan-to-offered-module values, and plan definitions
 * for display. Entity types with the NS_Tbl prefix pair with DTOs of the same fields, so a field
 * added to one belongs in the other to keep the pair alike. A price row is keyed by plan id, range
 * id and PaymentTimeCycle, and its value is a string.
 */
using System;
using System.Collections.Generic;
using SOMSightModels.Payment;

namespace SOMSightModels.Payment
{
    public enum PaymentTimeCycle
    {
        /// <summary>
        /// Explicit values start at 1, so default(PaymentTimeCycle) is 0, which names no member; an
        /// uninitialised cycle field reads as neither Monthly nor Annual.
        /// </summary>
        Monthly = 1,
        Annual = 2
    }
}

namespace SOMSightModels
{
    public class NS_TblSOMSightPlan
    {
        public int Id { get; set; }
        public Guid TenantId { get; set; }
        public string PlanName { get; set; }
        public bool IsDefault { get; set; }
        public bool MarkAsStar { get; set; }
        public bool IsHighestPlan { get; set; }
        public bool Visible { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsFree { get; set; }
    }

    public class SOMSightPlanDTO
    {
        public int Id { get; set; }
        public Guid TenantId { get; set; }
        public string PlanName { get; set; }
        public bool IsDefault { get; set; }
        public bool MarkAsStar { get; set; }
        public bool IsHighestPlan { get; set; }
        public bool Visible { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsFree { get; set; }
    }

    public class FilterSOMSightPlanDTO
    {
        public bool AllTenant { get; set; }
        public Guid SelectedTenantId { get; set; }
        public string PlanName { get; set; }
    }

    public class SOMSightPlanPricesByRangeDTO
    {
        public int SOMSightPlanId { get; set; }
        public string PlanName { get; set; }
        public int RangeId { get; set; }
        public int MinDevices { get; set; }
        public int MaxDevices { get; set; }
        /// <summary>
        /// Both prices are decimals here, while NS_TblRangePriceByPlan stores one price per cycle
        /// as a string, so a row of this DTO covers both cycles at once.
        /// </summary>
        public decimal ValueMontly { get; set; }
        public decimal ValueAnual { get; set; }
    }

    public class NS_TblDevicesByRange
    {
        public int Id { get; set; }
        public Guid TenantId { get; set; }
        public int MinDevices { get; set; }
        public int MaxDevices { get; set; }
    }

    public class DevicesByRangeDTO
    {
        public int Id { get; set; }
        public Guid TenantId { get; set; }
        public int MinDevices { get; set; }
        public int MaxDevices { get; set; }
    }

    public class FilterDevicesByRangeDTO
    {
        public bool AllTenant { get; set; }
        public Guid SelectedTenantId { get; set; }
    }

    public class NS_TblRangePriceByPlan
    {
        public int Id { get; set; }
        public int SOMSightPlanId { get; set; }
        /// <summary>
        /// Navigation to the plan that SOMSightPlanId names; the two must agree.
        /// </summary>
        public NS_TblSOMSightPlan SOMSightPlan { get; set; }
        public int RangeId { get; set; }
        public PaymentTimeCycle PaymentTimeCycle { get; set; }
        public string Value { get; set; }
    }

    public class RangePriceByPlanDTO
    {
        public int SOMSightPlanId { get; set; }
        public int RangeId { get; set; }
        public PaymentTimeCycle PaymentTimeCycle { get; set; }
        public string Value { get; set; }
    }

    public class SOMSightPlanModularityDTO
    {
        public Guid TenantId { get; set; }
        public int SOMSightPlanId { get; set; }
        public int SOMSightOferedModuleId { get; set; }
        /// <summary>
        /// The plan's setting for one offered module is a free string, not a bool or number.
        /// </summary>
        public string Value { get; set; }
    }

    public class SOMSightPlanDefinitionDTO
    {
        public int PlanId { get; set; }
        public string PlanName { get; set; }
        public bool IsStarred { get; set; }
        public string PlanPaymentCycleDescription { get; set; }
        public PaymentTimeCycle PlanPaymentCycle { get; set; }
        public int PlanRangeId { get; set; }
        /// <summary>
        /// The price is text, like RangePriceByPlanDTO.Value, and PlanPaymentCycleDescription holds
        /// a readable cycle name beside the PlanPaymentCycle enum.
        /// </summary>
        public string PlanPrice { get; set; }
        /// <summary>
        /// Details are plain names: SOMSightPlanDefinitionDetails has only DetailName, with no
        /// value or flag.
        /// </summary>
        public IEnumerable<SOMSightPlanDefinitionDetails> PlanDefinitionDetails { get; set; }
        public int PlanOrder { get; set; }
    }

    public class SOMSightPlanDefinitionDetails
    {
        public string DetailName { get; set; }
    }
}
