/*
 * Defines a tenant in four shapes. The entity carries the name, subdomain, contact, three colour
 * triples, a login icon colour and audit fields. TenantDTO repeats the identity and colours
 * without the audit fields, and FilterTenantDTO holds search criteria with a tenant scope.
 * TenantSkinDTO adds logo and favicon URLs to a colour set named with TenantStyle prefixes.
 */
using System;

namespace SOMSightModels.Tenant
{
    public class NS_TblTenant
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string TenantSubdomain { get; set; }
        public string TenantContactName { get; set; }
        public string TenantContactEmail1 { get; set; }
        /// <summary>
        /// Colours are plain strings; nothing here checks their format.
        /// </summary>
        public string PrimaryColor { get; set; }
        public string SecondaryColor { get; set; }
        public string TertiaryColor { get; set; }
        public string PrimaryFontColor { get; set; }
        public string SecondaryFontColor { get; set; }
        public string TertiaryFontColor { get; set; }
        public string PrimaryIconColor { get; set; }
        public string SecondaryIconColor { get; set; }
        public string TertiaryIconColor { get; set; }
        public string LoginIconColor { get; set; }
        /// <summary>
        /// The creator pair is non-nullable, so every row has a creator id and date, while the
        /// updater pair is nullable and can stay empty.
        /// </summary>
        public Guid CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid? UpdatedById { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }

    public class TenantDTO
    {
        /// <summary>
        /// Keeps the entity's Id, so a DTO can be matched back to its row.
        /// </summary>
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string TenantSubdomain { get; set; }
        public string TenantContactName { get; set; }
        public string TenantContactEmail1 { get; set; }
        public string PrimaryColor { get; set; }
        public string SecondaryColor { get; set; }
        public string TertiaryColor { get; set; }
        public string PrimaryFontColor { get; set; }
        public string SecondaryFontColor { get; set; }
        public string TertiaryFontColor { get; set; }
        public string PrimaryIconColor { get; set; }
        public string SecondaryIconColor { get; set; }
        public string TertiaryIconColor { get; set; }
        public string LoginIconColor { get; set; }
    }

    public class FilterTenantDTO
    {
        public string Name { get; set; }
        public string TenantSubdomain { get; set; }
        public string TenantContactName { get; set; }
        public string TenantContactEmail1 { get; set; }
        /// <summary>
        /// AllTenant and SelectedTenantId appear together here and in the promo-code and user
        /// filters.
        /// </summary>
        public bool AllTenant { get; set; }
        public Guid SelectedTenantId { get; set; }
    }

    public class TenantSkinDTO
    {
        public string TenantMainLogoUrl { get; set; }
        public string TenantSecondaryLogoUrl { get; set; }
        public string TenantFaviconUrl { get; set; }
        /// <summary>
        /// Unlike TenantDTO, the skin names its first three colours as background colours and has
        /// no Id or name.
        /// </summary>
        public string TenantStylePrimaryBackgroundColor { get; set; }
        public string TenantStyleSecondaryBackgroundColor { get; set; }
        public string TenantStyleTertiaryBackgroundColor { get; set; }
        public string TenantStylePrimaryFontColor { get; set; }
        public string TenantStyleSecondaryFontColor { get; set; }
        public string TenantStyleTertiaryFontColor { get; set; }
        public string TenantStylePrimaryIconColor { get; set; }
        public string TenantStyleSecondaryIconColor { get; set; }
        public string TenantStyleTertiaryIconColor { get; set; }
        public string TenantStyleLoginIconColor { get; set; }
    }
}
