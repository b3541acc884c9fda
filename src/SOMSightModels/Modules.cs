/*
 * Defines modules and their per-tenant settings. A module names its translator texts and a
 * Controller and Action, can be flagged as an assessment tied to an assessment type, and can have
 * submodules. Each tenant can set a module's display order and its default submodule. Offered
 * modules form a separate list: they can belong to a tenant, can point at a module, and have their
 * own per-tenant order. Plan modularity rows link a tenant's plan to an offered module with a
 * string Value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SOMSightModels.Shared;

namespace SOMSightModels
{
    public class NS_tblModule
    {
        public int Id { get; set; }
        public string TraslatorAdministrator_NameTextIdent { get; set; }
        public string TraslatorAdministrator_DescriptionTextIdent { get; set; }
        public string Controller { get; set; }
        public string Action { get; set; }
        public bool IsMeasureMyPlatform { get; set; }
        public bool IsAssessment { get; set; }
        /// <summary>
        /// Nullable int, so a module need not point at an assessment type.
        /// </summary>
        public int? AssessmentTypeId { get; set; }
    }

    public class ModuleDTO
    {
        public int Id { get; set; }
        /// <summary>
        /// HasSubmodules is a flag on the DTO only; NS_tblModule has no such column.
        /// </summary>
        public bool HasSubmodules { get; set; }
    }

    public class NS_tblSubModule
    {
        /// <summary>
        /// [Key] makes SubModuleId the primary key; ModuleId is the owning module.
        /// </summary>
        [Key]
        public int SubModuleId { get; set; }
        public int ModuleId { get; set; }
    }

    public class SubModuleDTO
    {
        public int SubModuleId { get; set; }
        public int ModuleId { get; set; }
    }

    /// <summary>
    /// Rows are per tenant and per module, so each tenant keeps its own ordering of modules.
    /// </summary>
    public class NS_tblModuleOrder
    {
        public int Id { get; set; }
        public Guid TenantId { get; set; }
        public int ModuleId { get; set; }
        public int Order { get; set; }
    }

    public class ModuleOrderDTO
    {
        public Guid TenantId { get; set; }
        public int ModuleId { get; set; }
        public int Order { get; set; }
    }

    /// <summary>
    /// Per tenant, names which submodule of ModuleId is the default.
    /// </summary>
    public class NS_tblModuleDefaultSubModule
    {
        public int Id { get; set; }
        public Guid TenantId { get; set; }
        public int ModuleId { get; set; }
        public int DefaultSubModuleId { get; set; }
    }

    public class ModuleDefaultSubModuleDTO
    {
        public Guid TenantId { get; set; }
        public int ModuleId { get; set; }
        public int DefaultSubModuleId { get; set; }
    }

    public class NS_TblSOMSightOfferedModule
    {
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so an offered module can exist with no tenant.
        /// </summary>
        public Guid? TenantId { get; set; }
        public string TraslatorAdministrator_NameTextIdent { get; set; }
        /// <summary>
        /// Nullable, so an offered module need not point at a module.
        /// </summary>
        public int? ReferedModuleId { get; set; }
        /// <summary>
        /// Both nullable enums, so either can be left unset.
        /// </summary>
        public AssessmentMode? AssessmentModeId { get; set; }
        public RealLifeModuleVisibilityMode? VisibilityMode { get; set; }
    }

    public class SOMSightOfferedModuleDTO
    {
        public int Id { get; set; }
        public Guid? TenantId { get; set; }
        public string TraslatorAdministrator_NameTextIdent { get; set; }
        public int? ReferedModuleId { get; set; }
        public AssessmentMode? AssessmentModeId { get; set; }
        public RealLifeModuleVisibilityMode? VisibilityMode { get; set; }
    }

    public class NS_TblSOMSightOfferedModuleOrder
    {
        public int Id { get; set; }
        public Guid TenantId { get; set; }
        public int OfferedModuleId { get; set; }
        public int Order { get; set; }
    }

    public class SOMSightOfferedModuleOrderDTO
    {
        public Guid TenantId { get; set; }
        public int OfferedModuleId { get; set; }
        public int Order { get; set; }
    }

    public class SortOfferedInformationDTO
    {
        public Guid TenantId { get; set; }
        /// <summary>
        /// Carries a whole order list for one tenant in a single request.
        /// </summary>
        public IEnumerable<SOMSightOfferedModuleOrderDTO> ModuleOrderList { get; set; }
    }

    public class NS_TblSOMSightPlanModularity
    {
        public int Id { get; set; }
        public Guid TenantId { get; set; }
        public int SOMSightPlanId { get; set; }
        public int SOMSightOferedModuleId { get; set; }
        /// <summary>
        /// Holds the setting as a string. SOMSightPlan and SOMSightOferedModule are the navigations
        /// for SOMSightPlanId and SOMSightOferedModuleId.
        /// </summary>
        public string Value { get; set; }
        public NS_TblSOMSightPlan SOMSightPlan { get; set; }
        public NS_TblSOMSightOfferedModule SOMSightOferedModule { get; set; }
    }
}
