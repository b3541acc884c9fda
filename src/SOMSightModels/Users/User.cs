/*
 * Defines the application user on top of ASP.NET Identity with Guid keys, together with its role,
 * login and claim types and the DTOs, filters and enums around users. User carries profile,
 * social, tenant, campaign and agent-download data. UserDTO flattens that data for transfer and
 * adds plan and promotional-code state that User does not hold. UserRegisterDTO pairs an
 * IdentityResult with the new ids, and the MyPlatform namespace lists per-module client flags for
 * one user.
 */
using System;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using SOMSightModels.Payment;
using SOMSightModels.Tenant;

namespace SOMSightModels.Users
{
    /// <summary>
    /// Closing the generic base over Guid and these four subclasses makes every Identity key a
    /// Guid; Role, UserRole, UserLogin and UserClaim below must use Guid as well, or the type
    /// arguments would not line up.
    /// </summary>
    public class User : IdentityUser<Guid, UserLogin, UserRole, UserClaim>
    {
        public bool ChangePassword { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public string ContactLastName { get; set; }
        public string Industry { get; set; }
        /// <summary>
        /// Navigation to an industry row, held alongside the free-text Industry string; the two are
        /// separate properties and nothing here keeps them in step.
        /// </summary>
        public NS_tblIndustry IdIndustry { get; set; }
        public int NroDevices { get; set; }
        public int NroOfEmployees { get; set; }
        public DateTime CreatedOn { get; set; }
        public int NumTrialRequerest { get; set; }
        public string Linkedin { get; set; }
        public string Facebook { get; set; }
        public string Instagram { get; set; }
        public string Youtube { get; set; }
        public string Twitter { get; set; }
        public string Google { get; set; }
        public string PersonalMail1 { get; set; }
        public string PersonalMail2 { get; set; }
        public string PersonalMail3 { get; set; }
        public bool IsCorporate { get; set; }
        public bool IsAdministrativeUser { get; set; }
        public int? FirstRangePriceByPlanId { get; set; }
        public string City { get; set; }
        public string JobPosition { get; set; }
        public int? CountryId { get; set; }
        public NS_TblCountry Country { get; set; }
        public int? StateId { get; set; }
        /// <summary>
        /// Non-nullable, so a user with no tenant set carries Guid.Empty rather than null; Tenant
        /// is the matching navigation.
        /// </summary>
        public Guid TenantId { get; set; }
        public NS_TblTenant Tenant { get; set; }
        public int? CampaignId { get; set; }
        public NS_TblCampaign Campaign { get; set; }
        public bool HasDownloadedSAMLiveAgent { get; set; }
        public bool HasDownloadedSAM360Agent { get; set; }
        public string Sam360Information { get; set; }
        public bool HasAssessmentBasic { get; set; }
        public bool HasAssessmentAdvanced { get; set; }
        public DateTime? LastLoginDate { get; set; }
    }

    /// <summary>
    /// These empty subclasses add no members; what they do is bind the Identity base types to Guid
    /// keys.
    /// </summary>
    public class Role : IdentityRole<Guid, UserRole>
    {
    }

    public class UserRole : IdentityUserRole<Guid>
    {
    }

    public class UserLogin : IdentityUserLogin<Guid>
    {
    }

    public class UserClaim : IdentityUserClaim<Guid>
    {
    }

    public class UserDTO
    {
        public Guid Id { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public bool EmailConfirmed { get; set; }
        public string CompanyName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ContactName { get; set; }
        public string ContactLastName { get; set; }
        public string Industry { get; set; }
        /// <summary>
        /// An int key for the industry, where User exposes only the IdIndustry navigation object.
        /// </summary>
        public int? IdIndustry_Id { get; set; }
        public int NroDevices { get; set; }
        public int NroOfEmployees { get; set; }
        public int NumTrialRequerest { get; set; }
        public string Linkedin { get; set; }
        public string Facebook { get; set; }
        public string Instagram { get; set; }
        public string Youtube { get; set; }
        public string Twitter { get; set; }
        public string Google { get; set; }
        public string PersonalMail1 { get; set; }
        public string PersonalMail2 { get; set; }
        public string PersonalMail3 { get; set; }
        public bool IsCorporate { get; set; }
        public bool IsAdministrativeUser { get; set; }
        /// <summary>The role name given on registration or by an administrator; null for clients.</summary>
        public string UserRoleId { get; set; }
        public string NameRol { get; set; }
        public int? FirstRangePriceByPlanId { get; set; }
        public string City { get; set; }
        public string JobPosition { get; set; }
        public string PhoneNumber { get; set; }
        public string Telephone { get; set; }
        public int? CountryId { get; set; }
        public CountryDTO Country { get; set; }
        public int? StateId { get; set; }
        public Guid TenantId { get; set; }
        public string TenantName { get; set; }
        /// <summary>
        /// Campaign references come in two types, a Guid and an optional int id, next to the
        /// Campaign DTO itself.
        /// </summary>
        public Guid CampaignGuid { get; set; }
        public int? CampaignId { get; set; }
        public CampaignDTO Campaign { get; set; }
        /// <summary>
        /// User has none of these plan, PayPal or promotional-code properties, so they can't be
        /// filled from a User alone.
        /// </summary>
        public SOMSightPlanDTO UserPlan { get; set; }
        public SOMSightPlanStatus Status { get; set; }
        public bool HasPaypalPlan { get; set; }
        public string PaypalBillingAgreementCode { get; set; }
        public bool HasPromotionalCode { get; set; }
        public string PromotionalCode { get; set; }
        /// <summary>
        /// An int, so it reads zero when nothing sets it.
        /// </summary>
        public int RemainingPromoDays { get; set; }
        public bool ForcePasswordChange { get; set; }
        public string ResetPassword { get; set; }
        public string Sam360Information { get; set; }
        public bool HasDownloadedSAMLiveAgent { get; set; }
        public bool HasDownloadedSAM360Agent { get; set; }
    }

    public class UserRegisterDTO
    {
        /// <summary>
        /// IdentityResult carries Succeeded and Errors; UserId and TenantId sit beside it as
        /// separate fields.
        /// </summary>
        public IdentityResult RegisterResult { get; set; }
        public Guid UserId { get; set; }
        public Guid TenantId { get; set; }
        public string Linkedin { get; set; }
        public string Facebook { get; set; }
        public string Instagram { get; set; }
        public string Youtube { get; set; }
        public string Twitter { get; set; }
    }

    /// <summary>SignInStatus followed by the two outcomes UserService adds.</summary>
    public enum CustomSignInStatusEnum
    {
        Success,
        LockedOut,
        RequiresVerification,
        Failure,
        /// <summary>
        /// Members take implicit values, so the first four are 0 to 3 and match SignInStatus member
        /// for member, and a cast from SignInStatus lands on the same name. IsNotVerified is 4 and
        /// RequireToChangePassword is 5. Inserting a member above them would break that
        /// correspondence.
        /// </summary>
        IsNotVerified,
        RequireToChangePassword
    }

    public class FilterUserGridDTO
    {
        public string Email { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public string ContactLastName { get; set; }
        public DateTime? RegisterOnInit { get; set; }
        public DateTime? RegisterOnEnd { get; set; }
        /// <summary>Clients only (no administrative users).</summary>
        public bool Client { get; set; }
        /// <summary>
        /// Nullable, unlike the booleans, so a missing campaign can be told apart from id zero.
        /// </summary>
        public int? CampaignId { get; set; }
        public bool AllTenant { get; set; }
        public Guid SelectedTenantId { get; set; }
    }

    public class FilterCompanyGridDTO
    {
        public string CompanyName { get; set; }
        public Guid SelectedTenantId { get; set; }
    }

    /// <summary>A company with its number of users who took an assessment; the row with Country "-1" carries the number of companies.</summary>
    public class CompanyUserDTO
    {
        public string CompanyName { get; set; }
        public string Country { get; set; }
        public int Total { get; set; }
    }
}

namespace SOMSightModels.MyPlatform
{
    public enum MeasureMyPlatformClients
    {
        /// <summary>
        /// Implicit values: SAMLive is 0 and SAM360 is 1.
        /// </summary>
        SAMLive,
        SAM360
    }

    public class SAMClientDTO
    {
        public string Name { get; set; }
        public bool HasSAMClient { get; set; }
        public int ModuleId { get; set; }
    }

    public class MyPlatformResultDTO
    {
        public Guid UserId { get; set; }
        /// <summary>
        /// Written with its full namespace because this file imports no System.Collections.Generic.
        /// </summary>
        public System.Collections.Generic.List<SAMClientDTO> SAMClientList { get; set; }
    }
}
