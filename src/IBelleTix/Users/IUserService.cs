/*
 * Defines user account operations over ASP.NET Identity: registration, e-mail confirmation,
 * password reset, sign-in and sign-out, lookups and paged grids, admin updates, platform flags,
 * CRM synchronisation and removal. Program calls Register, then
 * GenerateEmailConfirmationTokenAsync, then ConfirmEmail with that token, then SingInAsync with
 * the same password.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using SOMSightModels.MyPlatform;
using SOMSightModels.Users;

namespace IBelleTix.Users
{
    public interface IUserService
    {
        /// <summary>
        /// The result carries the new UserId that Program uses for the confirmation token.
        /// </summary>
        Task<UserRegisterDTO> Register(UserDTO pModel, string pPass, bool CreateInCRM);
        Task<string> GenerateEmailConfirmationTokenAsync(Guid pUserId);
        Task<string> GeneratePasswordResetTokenAsync(Guid pUserId);
        Task<bool> IsEmailConfirmedAsync(Guid pUserId);
        Task<IdentityResult> ResetPasswordAsync(Guid pUserId, string pToken, string pNewPassword);
        /// <summary>
        /// Sync and async forms both take the user id and the token from
        /// GenerateEmailConfirmationTokenAsync.
        /// </summary>
        IdentityResult ConfirmEmail(Guid pUserId, string pCode);
        Task<IdentityResult> ConfirmEmailAsync(Guid pUserId, string pCode);
        Task SendEmailAsync(Guid pUserId, string pSubject, string pBody);
        void SignOut(params string[] PTypes);
        /// <summary>
        /// Returns the custom status enum, while the admin sign-in below returns Identity's
        /// SignInStatus.
        /// </summary>
        Task<CustomSignInStatusEnum> SingInAsync(string pUserName, string pPassword, bool pIsPersitent);
        Task<SignInStatus> SingInAdminAsync(string pUserName, string pPassword, bool pIsPersitent);
        Task<UserDTO> GetbyUserNameAsync(string pUserName);
        Task<UserDTO> GetbyUserIdAsync(Guid pUserId);
        Task<UserDTO> GetbyUserEmailAsync(string pUserEmail);
        Task<IEnumerable<UserDTO>> GetAllUsersAsync();
        /// <summary>
        /// Paged overload; GetAllNumberOfItemsAsync takes the same filter to give the total.
        /// </summary>
        Task<IEnumerable<UserDTO>> GetAllUsersAsync(FilterUserGridDTO pFilterModel, int pPageNumber, int pPageSize);
        Task<int> GetAllNumberOfItemsAsync(FilterUserGridDTO pFilterModel);
        Task<IdentityResult> UpdateUserAsync(UserDTO pModel);
        /// <summary>
        /// Unlike UpdateUserAsync, this also takes the user's current role.
        /// </summary>
        Task<IdentityResult> UpdateUserAdmin(UserDTO pModel, string pCurrentRole);
        void MarkMeasureMyPlatformAgentDownloadedSAMLive(Guid pUserID);
        void MarkMeasureMyPlatformAgentDownloadedSAM360(Guid pUserID);
        void UpdateUserDefaultPlan(Guid pUserID);
        void SaveLastLoginDate(Guid pUserId);
        Task CheckUserStatusValidationsAsync(string pUserEmail);
        /// <summary>
        /// Page and page size are nullable here.
        /// </summary>
        List<CompanyUserDTO> GetAssessmentUserByCompany(FilterCompanyGridDTO pFilterModel, int? pPage, int? pPageSize);
        /// <summary>
        /// Counts items in a list the caller supplies instead of querying again.
        /// </summary>
        int GetDataItemsCount(List<CompanyUserDTO> pDataList);
        void UpdateSam360Information(UserDTO pUser);
        Task<MyPlatformResultDTO> GetSAMClientByUserIdAsync(Guid pUserId);
        Task SyncronizeUsers();
        Task SyncronizeUserCRM(Guid pUserId);
        /// <summary>
        /// Both this and CleanUser take a user id and return an int.
        /// </summary>
        int RemoveUserOfSomsight(Guid pUserId);
        int CleanUser(Guid pUserId);
        Task UpdateHasAssessmentBasicAsync(Guid pUserId);
        Task UpdateHasAssessmentAdvancedAsync(Guid pUserId);
    }
}
