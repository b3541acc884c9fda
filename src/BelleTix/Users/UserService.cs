/*
 * Manages application user accounts on top of ASP.NET Identity's user, sign-in and role managers,
 * and joins each account to its plan, campaign and CRM lead records. Registration builds a User
 * from the incoming DTO, picks a campaign (the one given by GUID, else the tenant default) and a
 * monthly starting price plan, creates the account and then assigns a role. Read methods map User
 * entities to UserDTOs with AutoMapper and fill in the plan from the user's last stored plan row,
 * which holds either a PayPal-backed plan or a promotional code. Update and sync methods push
 * profile data into a CRM lead; sync also replaces the user name with the lead's GUID, so a stored
 * user name can be either an email or a GUID string. Some methods commit through the shared unit
 * of work themselves, while others rely only on the user manager's own update calls.
 */
using AutoMapper;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using ISOMSightRepositories.Paypal;
using ISOMSightRepositories.Users;
using IBelleTix;
using IBelleTix.Users;
using IBelleTix.Utils;
using Microsoft.AspNet.Identity;
using PayPal.Api;
using SOMSightModels;
using SOMSightModels.CRM;
using SOMSightModels.MyPlatform;
using SOMSightModels.Payment;
using SOMSightModels.Shared;
using SOMSightModels.Users;
using SOMSightModels.Utils;
using SOMSightRepositories.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace BelleTix.Users
{
    /// <summary>
    /// Implements IUserService. Every dependency comes in through the constructor and is held
    /// read-only, except the unit of work, which is protected and so can also be reached and
    /// replaced from a subclass.
    /// </summary>
    public class UserService : IUserService
    {
        private readonly ApplicationUserManager userManager;
        private readonly ApplicationSignInManager signInManager;
        private readonly ApplicationRoleManager roleManager;
        private readonly IUserRepository userRepository;
        private readonly ISOMSightRepositories.Paypal.IPayPalPlanRepository paypalPlanRepository;
        private readonly IPayPalSubscriptionsService paypalSubscriptionService;
        private readonly IIndustryInsightsRepository industryInsights;
        private readonly ICampaignRepository campaingRepository;
        private readonly IDevicesByRangeRepository devicesByRangeRepository;
        private readonly IPromoCodesRepository promotionalCodeRepository;
        /// <summary>
        /// Shared unit of work. CheckUserStatusValidationsAsync, SyncronizeUsers and the two
        /// assessment-flag updates commit it explicitly after their repository calls.
        /// </summary>
        protected IUnitOfWork unitOfWork;
        private readonly IErrorLoggerUtility errorLoggerUtility;
        private readonly ISOMSightPlanService somsightPlanService;
        private readonly IRangePriceByPlanRepository rangePriceByPlanRepository;
        private readonly ICRMServices CRMService;
        private readonly ICountryRepository countryRepository;
        private readonly IStatesRepository statesRepository;
        private readonly ICRMSynchronizeService _CRMSynchronizeService;
        private readonly IConfigUtility configUtility;

        /// <summary>
        /// Stores each injected dependency as given, with no null checks, so a missing dependency
        /// only shows up when a method that uses it runs.
        /// </summary>
        public UserService(ApplicationUserManager pUserManager, ApplicationSignInManager pSignInManager, ApplicationRoleManager pRoleManager,
            IUserRepository pUserRepository, IPayPalPlanRepository pPaypalPlanRepository, IIndustryInsightsRepository pIndustryInsightsRepository,
            IPromoCodesRepository pPromotionalCodeRepository, IUnitOfWork pUnitOfWork, IPayPalSubscriptionsService pPaypalSubscriptionService, IErrorLoggerUtility pErrorLoggerUtility, ICampaignRepository pCampaignRepository,
            IDevicesByRangeRepository pDevicesByRangeRepository, ISOMSightPlanService pSOMSightPlanService, IRangePriceByPlanRepository pRangePriceByPlanRepository, ICRMServices pCRMService,
            ICountryRepository pCountryRepository, IStatesRepository pstatesRepository, ICRMSynchronizeService pCRMSynchronizeService, IConfigUtility pConfigUtility)
        {
            userManager = pUserManager;
            signInManager = pSignInManager;
            roleManager = pRoleManager;
            userRepository = pUserRepository;
            paypalPlanRepository = pPaypalPlanRepository;
            industryInsights = pIndustryInsightsRepository;
            promotionalCodeRepository = pPromotionalCodeRepository;
            unitOfWork = pUnitOfWork;
            paypalSubscriptionService = pPaypalSubscriptionService;
            errorLoggerUtility = pErrorLoggerUtility;
            campaingRepository = pCampaignRepository;
            devicesByRangeRepository = pDevicesByRangeRepository;
            somsightPlanService = pSOMSightPlanService;
            rangePriceByPlanRepository = pRangePriceByPlanRepository;
            CRMService = pCRMService;
            countryRepository = pCountryRepository;
            statesRepository = pstatesRepository;
            _CRMSynchronizeService = pCRMSynchronizeService;
            configUtility = pConfigUtility;
        }

        /// <summary>
        /// Creates the account with pPass as its password and returns the Identity creation result,
        /// together with the new user's id, tenant and social links. The user name is set to the
        /// email, so a freshly registered user can be found by either value until a CRM sync
        /// replaces the name with a lead GUID.
        /// </summary>
        public async Task<UserRegisterDTO> Register(UserDTO pModel, string pPass, bool CreateInCRM)
        {
            // The id is generated here so it is known before CreateAsync runs and can be copied
            // into the returned result.
            Guid NewUserId = Guid.NewGuid();

            var NewUser = new User
            {
                Email = pModel.Email,
                Id = NewUserId,
                ChangePassword = false,
                CompanyName = pModel.CompanyName,
                ContactName = pModel.FirstName,
                ContactLastName = pModel.LastName,
                Industry = pModel.Industry,
                NroDevices = pModel.NroDevices,
                NroOfEmployees = pModel.NroOfEmployees,
                CreatedOn = DateTime.Now,
                NumTrialRequerest = pModel.NumTrialRequerest,
                Linkedin = pModel.Linkedin,
                Facebook = pModel.Facebook,
                Instagram = pModel.Instagram,
                Youtube = pModel.Youtube,
                Twitter = pModel.Twitter,
                Google = pModel.Google,
                PersonalMail1 = pModel.PersonalMail1,
                PersonalMail2 = pModel.PersonalMail2,
                PersonalMail3 = pModel.PersonalMail3,
                IsCorporate = pModel.IsCorporate
            };
            // Any non-null role id flags the user as administrative. A value that none of the role
            // cases below matches still sets the flag, but no role is added.
            if (pModel.UserRoleId != null)
            {
                NewUser.IsAdministrativeUser = true;
            }
            // Only a true value is copied; false leaves the entity's default in place.
            if (pModel.EmailConfirmed)
            {
                NewUser.EmailConfirmed = true;
            }
            // This value from the caller is only a fallback, because a campaign default plan found
            // below overwrites it.
            NewUser.FirstRangePriceByPlanId = pModel.FirstRangePriceByPlanId;
            NewUser.City = pModel.City;
            NewUser.JobPosition = pModel.JobPosition;
            NewUser.PhoneNumber = pModel.PhoneNumber;
            NewUser.CountryId = pModel.CountryId;
            NewUser.StateId = pModel.StateId;
            NewUser.TenantId = pModel.TenantId;

            CampaignDTO _campaign = null;
            NS_TblRangePriceByPlan _defaultPlan;
            // Guid.Empty means the caller asked for no specific campaign.
            if (pModel.CampaignGuid != Guid.Empty)
            {
                var campaign = await campaingRepository.GetCampaignByGuidAsync(pModel.CampaignGuid, pModel.TenantId);
                _campaign = Mapper.Map<NS_TblCampaign, CampaignDTO>(campaign);
                // When the GUID lookup maps to null, CampaignId stays unset and the tenant default
                // campaign below is tried instead.
                if (_campaign != null)
                {
                    NewUser.CampaignId = _campaign.Id;
                    if (_campaign.DefaultPlanTypeId != null && _campaign.DefaultPlanTypeId.HasValue)
                    {
                        // The price row is chosen by three keys: the campaign's default plan type,
                        // the monthly cycle, and the device range that holds the user's device
                        // count within the tenant. For example, plan type 3 and 50 devices resolve
                        // the range containing 50, then the monthly type-3 price row in that
                        // range, and its Id becomes the starting plan.
                        _defaultPlan = await rangePriceByPlanRepository.GetRangePricePlanAsync(_campaign.DefaultPlanTypeId.Value,
                            PaymentTimeCycle.Monthly,
                            devicesByRangeRepository.GetRangeIdByNumberOfDevicesAndTenantId(NewUser.NroDevices, NewUser.TenantId));
                        // If no matching price row exists, the caller-supplied
                        // FirstRangePriceByPlanId is kept.
                        if (_defaultPlan != null)
                        {
                            NewUser.FirstRangePriceByPlanId = _defaultPlan.Id;
                        }
                    }
                }
            }
            // Runs both when no campaign GUID was given and when the given GUID did not resolve,
            // so most registrations end up tied to some campaign whenever the tenant has a default
            // one.
            if (!NewUser.CampaignId.HasValue)
            {
                var campaignDefault = await campaingRepository.GetDefaultCampaignByTenantAsync(NewUser.TenantId);
                _campaign = Mapper.Map<NS_TblCampaign, CampaignDTO>(campaignDefault);
                if (_campaign != null)
                {
                    NewUser.CampaignId = _campaign.Id;
                    if (_campaign.DefaultPlanTypeId != null && _campaign.DefaultPlanTypeId.HasValue)
                    {
                        _defaultPlan = await rangePriceByPlanRepository.GetRangePricePlanAsync(_campaign.DefaultPlanTypeId.Value,
                            PaymentTimeCycle.Monthly,
                            devicesByRangeRepository.GetRangeIdByNumberOfDevicesAndTenantId(NewUser.NroDevices, NewUser.TenantId));
                        if (_defaultPlan != null)
                        {
                            NewUser.FirstRangePriceByPlanId = _defaultPlan.Id;
                        }
                    }
                }
            }

            NewUser.UserName = pModel.Email;

            // CreateAsync runs inside the initializer. Its result is the RegisterResult that the
            // caller checks, and it also gates the role assignment below.
            var _result = new UserRegisterDTO()
            {
                RegisterResult = await userManager.CreateAsync(NewUser, pPass),
                UserId = NewUser.Id,
                Linkedin = NewUser.Linkedin,
                Facebook = NewUser.Facebook,
                Instagram = NewUser.Instagram,
                Youtube = NewUser.Youtube,
                Twitter = NewUser.Twitter,
                TenantId = NewUser.TenantId
            };

            if (_result.RegisterResult.Succeeded)
            {
                if (pModel.UserRoleId != null)
                {
                    // The results of AddToRoleAsync are not inspected, so RegisterResult reports
                    // only the account creation.
                    switch (pModel.UserRoleId)
                    {
                        case "Administrator":
                            await userManager.AddToRoleAsync(NewUser.Id, "Administrator");
                            break;

                        case "Consultant":
                            await userManager.AddToRoleAsync(NewUser.Id, "Consultant");
                            break;

                        case "Tenant Administrator":
                            await userManager.AddToRoleAsync(NewUser.Id, "Tenant Administrator");
                            break;
                        case "Consultant Advanced":
                            await userManager.AddToRoleAsync(NewUser.Id, "Consultant Advanced");
                            break;
                        default:
                            break;
                    }
                }
            }

            return _result;
        }

        /// <summary>
        /// Pass-through to the user manager. Tokens generated here and by the next method are the
        /// ones later consumed by ConfirmEmail/ConfirmEmailAsync and ResetPasswordAsync.
        /// </summary>
        public async Task<string> GenerateEmailConfirmationTokenAsync(Guid pUserId)
        {
            return await userManager.GenerateEmailConfirmationTokenAsync(pUserId);
        }

        public async Task<string> GeneratePasswordResetTokenAsync(Guid pUserId)
        {
            return await userManager.GeneratePasswordResetTokenAsync(pUserId);
        }

        public async Task<bool> IsEmailConfirmedAsync(Guid pUserId)
        {
            return await userManager.IsEmailConfirmedAsync(pUserId);
        }

        /// <summary>
        /// After a successful reset this clears the ChangePassword flag, so SingInAsync stops
        /// returning RequireToChangePassword for the user.
        /// </summary>
        public async Task<Microsoft.AspNet.Identity.IdentityResult> ResetPasswordAsync(Guid pUserId, string pToken, string pNewPassword)
        {
            var passwordResponse = await userManager.ResetPasswordAsync(pUserId, pToken, pNewPassword);
            // A failed reset is returned unchanged, and the flag is left as it was.
            if (!passwordResponse.Succeeded)
            {
                return passwordResponse;
            }
            var entity = await userManager.FindByIdAsync(pUserId);
            entity.ChangePassword = false;
            var updateResponse = await userManager.UpdateAsync(entity);
            // Any update result other than Success is returned instead of the reset result, even
            // though the password itself was already changed at this point.
            if(updateResponse != Microsoft.AspNet.Identity.IdentityResult.Success)
            {
                return updateResponse;
            }

            return passwordResponse;
        }

        /// <summary>
        /// Synchronous counterpart of ConfirmEmailAsync; it returns the user manager's result as
        /// is.
        /// </summary>
        public Microsoft.AspNet.Identity.IdentityResult ConfirmEmail(Guid pUserId, string pCode)
        {
            var _result = userManager.ConfirmEmail(pUserId, pCode);

            return _result;
        }

        public async Task<Microsoft.AspNet.Identity.IdentityResult> ConfirmEmailAsync(Guid pUserId, string pCode)
        {
            return await userManager.ConfirmEmailAsync(pUserId, pCode);
        }

        public async Task SendEmailAsync(Guid pUserId, string pSubject, string pBody)
        {
            await userManager.SendEmailAsync(pUserId, pSubject, pBody);
        }

        /// <summary>
        /// Signs the current request out through the OWIN authentication manager held by the
        /// sign-in manager.
        /// </summary>
        public void SignOut(params string[] PTypes)
        {
            signInManager.AuthenticationManager.SignOut();
        }

        /// <summary>
        /// Checks run in a fixed order: the account must exist (looked up by email), the email must
        /// be confirmed, and then the password is verified. An unconfirmed account therefore gets
        /// IsNotVerified even when the password is wrong.
        /// </summary>
        public async Task<CustomSignInStatusEnum> SingInAsync(string pUserName, string pPassword, bool pIsPersitent)
        {
            var user = await this.userManager.FindByEmailAsync(pUserName);
            if (user == null)
            {
                return CustomSignInStatusEnum.Failure; // user not exist
            }

            // check email verification
            var isEmailConfirmed = await this.userManager.IsEmailConfirmedAsync(user.Id);
            if (!isEmailConfirmed)
            {
                return CustomSignInStatusEnum.IsNotVerified; // user email is not confirmed
            }

            // Signs in with the stored UserName rather than the email passed in, because after a
            // CRM sync the user name is a lead GUID. Lockout is disabled for failed attempts.
            var result = await this.signInManager.PasswordSignInAsync(user.UserName, pPassword, pIsPersitent, false);

            // if user status is success but change password is true
            // force the user to change password
            if (result == Microsoft.AspNet.Identity.Owin.SignInStatus.Success && user.ChangePassword)
            {
                return CustomSignInStatusEnum.RequireToChangePassword; // force the user to change password
            }

            // The cast keeps SignInStatus's numeric value, so it only reads correctly while
            // CustomSignInStatusEnum gives its matching members the same numbers.
            return (CustomSignInStatusEnum)result;
        }

        /// <summary>
        /// Unlike SingInAsync, this skips the email-confirmation check. A user that is not
        /// administrative gets the same Failure as an unknown email.
        /// </summary>
        public async Task<Microsoft.AspNet.Identity.Owin.SignInStatus> SingInAdminAsync(string pUserName, string pPassword, bool pIsPersitent)
        {
            var user = await userManager.FindByEmailAsync(pUserName);

            if (user == null)
            {
                return Microsoft.AspNet.Identity.Owin.SignInStatus.Failure;
            }

            if (!user.IsAdministrativeUser)
            {
                return Microsoft.AspNet.Identity.Owin.SignInStatus.Failure;
            }

            return await signInManager.PasswordSignInAsync(user.UserName, pPassword, pIsPersitent, shouldLockout: false);
        }

        /// <summary>
        /// Loads a user by user name and derives plan data from the user's last plan row. A row
        /// with PlanId set gives a PayPal plan, a row without one gives a promotional-code plan,
        /// and no row at all gives a placeholder plan with Id 0.
        /// </summary>
        public async Task<UserDTO> GetbyUserNameAsync(string pUserName)
        {
            UserDTO _userDTO = Mapper.Map<User, UserDTO>(await userManager.FindByNameAsync(pUserName));
            if(_userDTO == null)
            {
                return null;
            }

            if (_userDTO.IsAdministrativeUser)
            {
                // Only the first role is reported, although the user manager could return several.
                _userDTO.NameRol = userManager.GetRoles(_userDTO.Id).FirstOrDefault();
            }

            // Only the most recent plan row is considered; older rows never affect the result.
            NS_TblUserPlan _userPlan = paypalPlanRepository.GetLastUserPlan(_userDTO.Id);

            if (_userPlan != null)
            {
                if (_userPlan.PlanId != null)
                {
                    // Any exception while walking Plan.RangePriceByPlan.SOMSightPlan, such as a
                    // missing navigation, falls to the catch. The user then gets plan Id 0 with
                    // Active status, and HasPaypalPlan and the agreement code keep their defaults.
                    try
                    {
                        _userDTO.UserPlan = Mapper.Map<NS_TblSOMSightPlan, SOMSightPlanDTO>(_userPlan.Plan.RangePriceByPlan.SOMSightPlan);
                        _userDTO.Status = _userPlan.Status;
                        // Every status except Disabled counts as having a PayPal plan, Inactive
                        // included.
                        _userDTO.HasPaypalPlan = _userPlan.Status == SOMSightPlanStatus.Disabled ? false : true;
                        _userDTO.PaypalBillingAgreementCode = _userPlan.BillingAgreementId;
                    }
                    catch
                    {
                        _userDTO.UserPlan = new SOMSightPlanDTO()
                        {
                            Id = 0
                        };
                        _userDTO.Status = SOMSightPlanStatus.Active;
                    }
                }
                else
                {
                    //if the user has a promotional code
                    var _userPlanPromoCode = await promotionalCodeRepository.GetPromoCodeByIdAsync(_userPlan.PromotionalCodeId.Value);

                    _userDTO.UserPlan = Mapper.Map<NS_TblSOMSightPlan, SOMSightPlanDTO>(_userPlanPromoCode.Plan);
                    _userDTO.HasPromotionalCode = true;
                    _userDTO.PromotionalCode = _userPlanPromoCode.Code;
                    // The promo code's boolean status maps to Active or Inactive, never to
                    // Disabled.
                    _userDTO.Status = _userPlanPromoCode.Status ? SOMSightPlanStatus.Active : SOMSightPlanStatus.Inactive;

                    //calculate the remaining days by promo code
                    _userDTO.RemainingPromoDays = await promotionalCodeRepository.CalculatePromotionalCodeRemainingDaysAsync(_userPlanPromoCode.EndPromoCodeDate.Value);
                }
            }
            else
            {
                // A user with no plan row gets a placeholder plan named WITHOUT with Id 0, while
                // Status keeps the value AutoMapper produced.
                _userDTO.UserPlan = new SOMSightPlanDTO()
                {
                    Id = 0,
                    PlanName = "WITHOUT"
                };
            }
            return _userDTO;
        }

            /// <summary>
            /// Lightweight lookup by id that resolves the role name but no plan data.
            /// </summary>
            public async Task<UserDTO> GetbyUserIdAsync(Guid pUserId)
        {
            UserDTO _userDTO = Mapper.Map<User, UserDTO>(await userManager.FindByIdAsync(pUserId));
            if (_userDTO != null && _userDTO.IsAdministrativeUser)
            {
                _userDTO.NameRol = userManager.GetRoles(_userDTO.Id).FirstOrDefault();
            }
            return _userDTO;
        }

        /// <summary>
        /// Returns one filtered page. Each user on the page then costs one more GetLastUserPlan
        /// query, so a page of 20 users issues 20 extra lookups.
        /// </summary>
        public async Task<IEnumerable<UserDTO>> GetAllUsersAsync(FilterUserGridDTO pFilterModel, int pPageNumber, int pPageSize)
        {
            var wherePredicate = BuildPredicate(pFilterModel);
            IEnumerable<UserDTO> _users = Mapper.Map<IEnumerable<User>, IEnumerable<UserDTO>>(await userRepository.GetAllUsersAsync(wherePredicate, pPageNumber, pPageSize));
            foreach(var user in _users)
            {
                NS_TblUserPlan _userPlan = this.paypalPlanRepository.GetLastUserPlan(user.Id);
                if (_userPlan != null)
                {
                    if(_userPlan.PlanId != null)
                    {
                        //if the user has a plan asigned
                        if (_userPlan.Plan.RangePriceByPlan != null)
                        {
                            user.UserPlan = Mapper.Map<NS_TblSOMSightPlan, SOMSightPlanDTO>(_userPlan.Plan.RangePriceByPlan.SOMSightPlan);
                        }
                    }
                    else
                    {
                        //if the user has a promotional code
                        user.UserPlan = Mapper.Map<NS_TblSOMSightPlan, SOMSightPlanDTO>(_userPlan.PromotionalCode.Plan);
                    }
                    
                    user.Status = _userPlan.Status;
                }
                else
                {
                    // Users without a plan row show the tenant's default plan as Active here,
                    // whereas the single-user reads show the WITHOUT placeholder instead.
                    user.UserPlan = await somsightPlanService.GetDefaultSOMSightPlanByTenantIdAsync(user.TenantId);
                    user.Status = SOMSightPlanStatus.Active;
                }
            }
            return _users;
        }

        /// <summary>
        /// Copies profile fields from the DTO onto the stored user, queues a CRM entry, and saves
        /// through the user manager.
        /// </summary>
        public async Task<Microsoft.AspNet.Identity.IdentityResult> UpdateUserAsync(UserDTO pModel)
        {
            User _model = await this.userManager.FindByNameAsync(pModel.UserName);
            if(_model == null)
            {
                // Falls back to the email as user name. SyncronizeUsers depends on this: it sets
                // the DTO's UserName to the new lead GUID before calling, so the first lookup
                // misses, this one finds the account under its old email name, and the assignment
                // below renames it to the GUID.
                _model = await this.userManager.FindByNameAsync(pModel.Email);
            }

            _model.CompanyName = pModel.CompanyName;
            // FirstName is preferred over ContactName when present, and Telephone over PhoneNumber
            // below.
            _model.ContactName = pModel.FirstName != null ? pModel.FirstName : pModel.ContactName;
            _model.NroDevices = pModel.NroDevices;
            _model.PhoneNumber = pModel.Telephone != null ? pModel.Telephone : pModel.PhoneNumber;
            _model.NroOfEmployees = pModel.NroOfEmployees;
            _model.JobPosition = pModel.JobPosition;
            _model.City = pModel.City;
            _model.NumTrialRequerest = pModel.NumTrialRequerest;

            // Copied unconditionally, so a DTO carrying false unconfirms the email, and
            // SingInAsync then returns IsNotVerified.
            _model.EmailConfirmed = pModel.EmailConfirmed;
            _model.UserName = pModel.UserName;
            _model.ContactLastName = pModel.ContactLastName;

            _model.Linkedin = pModel.Linkedin;
            _model.Facebook = pModel.Facebook;
            _model.Instagram = pModel.Instagram;
            _model.Youtube = pModel.Youtube;
            _model.Twitter = pModel.Twitter;
            _model.Google = pModel.Google;
            _model.PersonalMail1 = pModel.PersonalMail1;
            _model.PersonalMail2 = pModel.PersonalMail2;
            _model.PersonalMail3 = pModel.PersonalMail3;
            _model.IsCorporate = pModel.IsCorporate;

            // Country and state are only overwritten when supplied; null keeps the stored values.
            if (pModel.CountryId.HasValue)
            {
                _model.CountryId = pModel.CountryId;
            }

            if (pModel.StateId.HasValue)
            {
                _model.StateId = pModel.StateId;
            }

            // With no stored industry, the looked-up one is set, or null when none is given. With
            // a stored industry, it is only replaced when a new id is supplied.
            if (_model.IdIndustry == null)
            {
                NS_tblIndustry _Industry = null;
                if (pModel.IdIndustry_Id.HasValue)
                {
                    _Industry = await industryInsights.GetIndustryByIdAsync(pModel.IdIndustry_Id.Value);
                }
                _model.IdIndustry = _Industry;
            }
            else if (pModel.IdIndustry_Id.HasValue)
            {
                _model.IdIndustry = await industryInsights.GetIndustryByIdAsync(pModel.IdIndustry_Id.Value);
            }

            // The CRM queue entry is written before the user update and whatever its outcome.
            await _CRMSynchronizeService.InsertCRMQueueAsync(new CRMQueueDTO()
            {
                UserId = _model.Id,
                TypeActivity = 0,
                State = false,
                EnqueueDate = DateTime.Now
            });

            // Saves with the synchronous Update and returns its result, errors included.
            return userManager.Update(_model);
        }
        /// <summary>
        /// pCurrentRole is the editing user's role. Administrator edits the full profile, roles and
        /// password; the three consultant or tenant roles change only the contact name and phone;
        /// any other value changes no fields but still runs Update and the CRM push.
        /// </summary>
        public async Task<Microsoft.AspNet.Identity.IdentityResult> UpdateUserAdmin(UserDTO pModel, string pCurrentRole)
        {
            // The target account is found by email, but the role and password calls below use
            // pModel.Id, so both must refer to the same user.
            User _model = this.userManager.FindByEmail(pModel.Email);
            if (pCurrentRole.Equals("Administrator"))
            {
                _model.CompanyName = pModel.CompanyName;
                _model.ContactName = pModel.ContactName;
                _model.ContactLastName = pModel.ContactLastName;
                _model.NroDevices = pModel.NroDevices;
                _model.NroOfEmployees = pModel.NroOfEmployees;
                // Telephone is copied even when null, which clears the stored phone number.
                _model.PhoneNumber = pModel.Telephone;
                _model.CountryId = pModel.CountryId;
                _model.CampaignId = pModel.CampaignId;
                _model.City = pModel.City;
                _model.StateId = pModel.StateId;
                _model.Linkedin = pModel.Linkedin;
                _model.Facebook = pModel.Facebook;
                _model.Instagram = pModel.Instagram;
                _model.Youtube = pModel.Youtube;
                _model.Twitter = pModel.Twitter;
                _model.Google = pModel.Google;
                _model.PersonalMail1 = pModel.PersonalMail1;
                _model.PersonalMail2 = pModel.PersonalMail2;
                _model.PersonalMail3 = pModel.PersonalMail3;
                _model.IsCorporate = pModel.IsCorporate;
                // The flag is only ever set here, never cleared, so an administrator cannot remove
                // a pending forced change through this method.
                if (pModel.ForcePasswordChange)
                {
                    _model.ChangePassword = true;
                }
                // All four known roles are removed first, so the user ends up holding at most the
                // single role chosen below.
                userManager.RemoveFromRole(pModel.Id, "Administrator");
                userManager.RemoveFromRole(pModel.Id, "Consultant");
                userManager.RemoveFromRole(pModel.Id, "Tenant Administrator");
                userManager.RemoveFromRole(pModel.Id, "Consultant Advanced");
                // A role id marks the user administrative; none clears the flag. Administrative
                // users are then skipped by the CRM push below.
                if (pModel.UserRoleId != null)
                {
                    _model.IsAdministrativeUser = true;
                    switch (pModel.UserRoleId)
                    {
                        case "Administrator":
                            userManager.AddToRole(pModel.Id, "Administrator");
                            break;

                        case "Consultant":
                            userManager.AddToRole(pModel.Id, "Consultant");
                            break;

                        case "Tenant Administrator":
                            userManager.AddToRole(pModel.Id, "Tenant Administrator");
                            break;
                        case "Consultant Advanced":
                            userManager.AddToRole(pModel.Id, "Consultant Advanced");
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    _model.IsAdministrativeUser = false;
                }

                // The new password is checked against the manager's validator before anything
                // changes. A failing check returns early and skips the Update below, so the
                // profile fields just set on the entity are not saved by this call.
                if (!string.IsNullOrEmpty(pModel.ResetPassword))
                {
                    var _passwordResult = await this.userManager.PasswordValidator.ValidateAsync(pModel.ResetPassword);
                    if (!_passwordResult.Succeeded)
                    {
                        return _passwordResult;
                    }
                    // The new password is added only after removing the old one reports Success.
                    if (this.userManager.RemovePassword(pModel.Id) == Microsoft.AspNet.Identity.IdentityResult.Success)
                    {
                        this.userManager.AddPassword(pModel.Id, pModel.ResetPassword);
                    }
                }
            }
            else if (pCurrentRole.Equals("Consultant") || pCurrentRole.Equals("Tenant Administrator") || pCurrentRole.Equals("Consultant Advanced"))
            {
                _model.ContactName = pModel.ContactName;
                _model.PhoneNumber = pModel.Telephone;
            }

            // After a successful save, non-administrative users are pushed to the CRM lead whose
            // id is parsed from the user name. That name must therefore already be a lead GUID,
            // since an email-form name makes Guid.Parse throw. Missing country, state or campaign
            // ids are sent as Guid.Empty.
            var updatedUser = this.userManager.Update(_model);

            //update user in crm
            if (updatedUser.Succeeded && !_model.IsAdministrativeUser)
            {
                //update user in crm
                await CRMService.UpdateCRMLeadAsync(new CRMLeadDTO()
                {
                    Id = Guid.Parse(_model.UserName),
                    CompanyName = pModel.CompanyName,
                    FirstName = pModel.ContactName,
                    LastName = pModel.ContactLastName,
                    Email = pModel.Email,
                    Telephone = pModel.Telephone,
                    Subject = string.Empty,
                    JobTitle = _model.JobPosition,
                    WebSiteUrl = string.Empty,
                    City = pModel.City,
                    NumberOfEmployees = pModel.NroOfEmployees,
                    NumberOfPCs = pModel.NroDevices,
                    CountryId = pModel.CountryId.HasValue ? countryRepository.GetCRMIdByCountryId(pModel.CountryId.Value) : Guid.Empty,
                    StateId = _model.StateId.HasValue ? await statesRepository.GetCRMIdByStateIdAsync(_model.StateId.Value) : Guid.Empty,
                    CampaignId = pModel.CampaignId.HasValue ? campaingRepository.GetCRMIdByCampaignId(pModel.CampaignId.Value) : Guid.Empty,
                    Ownerid = new Guid(configUtility.GetDefaultCrmOwnerId()),
                    Linkedin = pModel.Linkedin,
                    Facebook = pModel.Facebook,
                    Instagram = pModel.Instagram,
                    Youtube = pModel.Youtube,
                    Twitter = pModel.Twitter,
                    Google = pModel.Google,
                    PersonalMail1 = pModel.PersonalMail1,
                    PersonalMail2 = pModel.PersonalMail2,
                    PersonalMail3 = pModel.PersonalMail3
                }, false);
            }

            return updatedUser;
        }

        /// <summary>
        /// Builds the same predicate as GetAllUsersAsync, so the count matches the paged results
        /// for one filter.
        /// </summary>
        public async Task<int> GetAllNumberOfItemsAsync(FilterUserGridDTO pFilterModel)
        {
            var wherePredicate = BuildPredicate(pFilterModel);
            return await userRepository.GetAllNumberOfItemsAsync(wherePredicate);
        }

        /// <summary>
        /// Sets the first agent-download flag and saves synchronously. It assumes the id exists,
        /// because a missing user gives a null entity.
        /// </summary>
        public void MarkMeasureMyPlatformAgentDownloadedSAMLive(Guid pUserID)
        {
            var user = userManager.FindById(pUserID);
            user.HasDownloadedSAMLiveAgent = true;
            userManager.Update(user);
        }

        /// <summary>
        /// Same as the previous method, for the second agent-download flag.
        /// </summary>
        public void MarkMeasureMyPlatformAgentDownloadedSAM360(Guid pUserID)
        {
            var user = userManager.FindById(pUserID);
            user.HasDownloadedSAM360Agent = true;
            userManager.Update(user);
        }

        /// <summary>
        /// Clearing FirstRangePriceByPlanId removes the starting plan chosen at registration.
        /// </summary>
        public void UpdateUserDefaultPlan(Guid pUserID)
        {
            var user = userManager.FindById(pUserID);
            user.FirstRangePriceByPlanId = null;
            userManager.Update(user);
        }

        /// <summary>
        /// The login time is stored in UTC, while CreatedOn at registration uses local time.
        /// </summary>
        public void SaveLastLoginDate(Guid pUserId)
        {
            var user = userManager.FindById(pUserId);
            user.LastLoginDate = DateTime.UtcNow;
            userManager.Update(user);
        }

        /// <summary>
        /// Reconciles the stored state with reality: first a promotional code past its end date is
        /// disabled, then a PayPal-backed plan is activated or deactivated to match its billing
        /// agreement, and finally one commit is made.
        /// </summary>
        public async Task CheckUserStatusValidationsAsync(string pUserEmail)
        {
            var _user = await GetbyUserNameAsync(pUserEmail);
            // The user's PromotionalCode is only filled on the promo-code path of
            // GetbyUserNameAsync; otherwise it is passed through as null.
            var _userPromotionalCode = await promotionalCodeRepository
                .GetPromotionalCodeByCodeAsync(_user.PromotionalCode, _user.TenantId);

            //verify if the user promotional code is expired
            if (_userPromotionalCode != null)
            {
                // For example, an active code whose end date fell yesterday is disabled; an
                // already disabled code or one still in range is left alone.
                if (_userPromotionalCode.Status == true && _userPromotionalCode.EndPromoCodeDate < DateTime.UtcNow)
                {
                    //change the user promotional code status to disable
                    await promotionalCodeRepository.ChangePromotionalCodeStatusByIdAsync(_userPromotionalCode.Id, false, _user.Id);
                }
            }

            //verify if the user has paypalplan
            var _userPlan = paypalPlanRepository.GetLastUserPlan(_user.Id);

            if (_userPlan != null)
            {
                // Rows without PlanId belong to promotional codes and are not checked against
                // PayPal.
                if (_userPlan.PlanId != null) //except users with promotional code
                {
                    Agreement _billingAgreement = null;

                    try
                    {
                        // A missing agreement id is sent as an empty string rather than null.
                        _billingAgreement = paypalSubscriptionService.GetBillingAgreement(_userPlan.BillingAgreementId ?? string.Empty);
                    }
                    catch (Exception ex)
                    {
                        // A PayPal error is logged and the plan is deactivated. _billingAgreement
                        // stays null, so the state check below is skipped.
                        errorLoggerUtility.LogError(
                            "Error getting the billing agreement from paypal for the user " + _user.Email + " - _userPlan "
                            + _userPlan.Id + " - details:" + ex.Message);

                        await this.paypalPlanRepository.DeactivateLastUserPlanAsync(_userPlan.Id);
                    }


                    if (_billingAgreement != null)
                    {
                        // The PayPal state string is compared with the enum member's name. Any
                        // other state deactivates the plan, and Active reactivates it, so a plan
                        // can switch back on after an earlier deactivation.
                        if (_billingAgreement.state != PaypalBillingAgreementStatus.Active.ToString())
                        {
                            await this.paypalPlanRepository.DeactivateLastUserPlanAsync(_userPlan.Id);
                        }
                        else
                        {
                            await this.paypalPlanRepository.ActivateLastUserPlanAsync(_userPlan.Id);
                        }
                    }
                }
            }

            // A single commit follows all the checks above.
            this.unitOfWork.Commit();
        }

        /// <summary>
        /// Starts from an always-true expression and ANDs one clause per filter, matching text
        /// case-insensitively by upper-casing both sides. Email is skipped when empty, while the
        /// other text filters check only for null, so an empty string still adds a clause.
        /// </summary>
        private System.Linq.Expressions.Expression<Func<User, Boolean>> BuildPredicate(FilterUserGridDTO pModel)
        {
            var wherePredicate = PredicateBuilder.True<User>();

            if (!string.IsNullOrEmpty(pModel.Email))
            {
                wherePredicate = wherePredicate.And(x => x.Email.ToUpper().Contains(pModel.Email.ToUpper()));
            }
            if (pModel.CompanyName != null)
            {
                wherePredicate = wherePredicate.And(x => x.CompanyName.ToUpper().Contains(pModel.CompanyName.ToUpper()));
            }
            if (pModel.ContactName != null)
            {
                wherePredicate = wherePredicate.And(x => x.ContactName.ToUpper().Contains(pModel.ContactName.ToUpper()));
            }
            if (pModel.ContactLastName != null)
            {
                wherePredicate = wherePredicate.And(x => x.ContactLastName.ToUpper().Contains(pModel.ContactLastName.ToUpper()));
            }
            if (pModel.ContactName != null)
            {
                wherePredicate = wherePredicate.And(x => x.ContactName.ToUpper().Contains(pModel.ContactName.ToUpper()));
            }
            if (pModel.RegisterOnInit != null)
            {
                wherePredicate = wherePredicate.And(x => x.CreatedOn >= pModel.RegisterOnInit);
            }

            if (pModel.RegisterOnEnd != null)
            {
                // One day is added so the whole end day is included. An end date at midnight of
                // day D becomes midnight of D+1, so registrations made during D pass the <= test.
                DateTime _registerOnEnd = pModel.RegisterOnEnd.Value.AddDays(1);
                wherePredicate = wherePredicate.And(x => x.CreatedOn <= _registerOnEnd);
            }
            // Client restricts the results to non-administrative users.
            if (pModel.Client)
            {
                wherePredicate = wherePredicate.And(x => x.IsAdministrativeUser == false);
            }
            if(pModel.CampaignId != null)
            {
                wherePredicate = wherePredicate.And(x => x.CampaignId == pModel.CampaignId);
            }

            // Unless AllTenant is set, results are limited to SelectedTenantId.
            if (!pModel.AllTenant)
            {
                wherePredicate = wherePredicate.And(x => x.TenantId.Equals(pModel.SelectedTenantId));
            }

            return wherePredicate;
        }
        /// <summary>
        /// Never returns null: a null list from the repository becomes an empty list.
        /// </summary>
        public List<CompanyUserDTO> GetAssessmentUserByCompany(FilterCompanyGridDTO pFilterModel, int? pPage, int? pPageSize)
        {
            var list = userRepository.GetAssessmentUserByCompany(pFilterModel, pPage, pPageSize);

            if (list != null)
            {
                return list.ToList();
            }

            return new List<CompanyUserDTO>();
        }

        public void UpdateSam360Information(UserDTO pUser)
        {
            this.userRepository.UpdateSam360Information(pUser);
        }

        /// <summary>
        /// The total count travels on a marker row whose Country is "-1". A list containing such a
        /// row with Total 120 returns 120, and a list without one returns 0. Every row's Country
        /// must be non-null, because Equals is called on it.
        /// </summary>
        public int GetDataItemsCount(List<CompanyUserDTO> pDataList)
        {
            if (pDataList != null)
            {
                var total = pDataList.Where(x => x.Country.Equals("-1")).FirstOrDefault();

                if (total == null)
                {
                    return 0;
                }
                else
                {
                    return total.Total;
                }
            }

            return 0;
        }

        /// <summary>
        /// Builds two agent entries, with module ids 1 and 2, from the user's two download flags.
        /// The list is in a fixed order regardless of the flags' values.
        /// </summary>
        public async Task<MyPlatformResultDTO> GetSAMClientByUserIdAsync(Guid pUserId)
        {
            var _myPlatformResult = new MyPlatformResultDTO();

            var user = await this.userManager.FindByIdAsync(pUserId);

            var sAMClientList = new List<SAMClientDTO>();
            sAMClientList.Add(new SAMClientDTO() { Name = MeasureMyPlatformClients.SAMLive.ToString(), HasSAMClient = user.HasDownloadedSAMLiveAgent, ModuleId = 1 });
            sAMClientList.Add(new SAMClientDTO() { Name = MeasureMyPlatformClients.SAM360.ToString(), HasSAMClient = user.HasDownloadedSAM360Agent, ModuleId = 2 });

            _myPlatformResult.UserId = pUserId;
            _myPlatformResult.SAMClientList = sAMClientList;

            return _myPlatformResult;
        }

        /// <summary>
        /// Same as GetbyUserNameAsync, except that the lookup is by email. When there is no plan
        /// row, the user's campaign default plan type is shown as Active if it is free, before
        /// falling back to the WITHOUT placeholder.
        /// </summary>
        public async Task<UserDTO> GetbyUserEmailAsync(string pUserEmail)
        {
            UserDTO _userDTO = Mapper.Map<User, UserDTO>(await userManager.FindByEmailAsync(pUserEmail));
            if (_userDTO == null)
            {
                return null;
            }

            if (_userDTO.IsAdministrativeUser)
            {
                _userDTO.NameRol = userManager.GetRoles(_userDTO.Id).FirstOrDefault();
            }

            NS_TblUserPlan _userPlan = paypalPlanRepository.GetLastUserPlan(_userDTO.Id);

            if (_userPlan != null)
            {
                if (_userPlan.PlanId != null)
                {
                    try
                    {
                        _userDTO.UserPlan = Mapper.Map<NS_TblSOMSightPlan, SOMSightPlanDTO>(_userPlan.Plan.RangePriceByPlan.SOMSightPlan);
                        _userDTO.Status = _userPlan.Status;
                        _userDTO.HasPaypalPlan = _userPlan.Status == SOMSightPlanStatus.Disabled ? false : true;
                        _userDTO.PaypalBillingAgreementCode = _userPlan.BillingAgreementId;
                    }
                    catch
                    {
                        _userDTO.UserPlan = new SOMSightPlanDTO()
                        {
                            Id = 0
                        };
                        _userDTO.Status = SOMSightPlanStatus.Active;
                    }
                }
                else
                {
                    //if the user has a promotional code
                    var _userPlanPromoCode = await promotionalCodeRepository.GetPromoCodeByIdAsync(_userPlan.PromotionalCodeId.Value);

                    _userDTO.UserPlan = Mapper.Map<NS_TblSOMSightPlan, SOMSightPlanDTO>(_userPlanPromoCode.Plan);
                    _userDTO.HasPromotionalCode = true;
                    _userDTO.PromotionalCode = _userPlanPromoCode.Code;
                    _userDTO.Status = _userPlanPromoCode.Status ? SOMSightPlanStatus.Active : SOMSightPlanStatus.Inactive;

                    //calculate the remaining days by promo code
                    _userDTO.RemainingPromoDays = await promotionalCodeRepository.CalculatePromotionalCodeRemainingDaysAsync(_userPlanPromoCode.EndPromoCodeDate.Value);
                }
            }
            else
            {
                bool planNull = true;
                if (_userDTO.CampaignId != null)
                {
                    // The nullable campaign id is cast to int for the lookup; a missing campaign
                    // maps to null.
                    CampaignDTO _campaign = Mapper.Map<NS_TblCampaign, CampaignDTO>(await campaingRepository.GetCampaignByIdAsync((int)_userDTO.CampaignId));
                    // Only a free default plan is shown in place of a missing plan row; a paid
                    // default still yields WITHOUT.
                    if(_campaign.DefaultPlanType != null && _campaign.DefaultPlanType.IsFree)
                    {
                        planNull = false;
                        _userDTO.UserPlan = _campaign.DefaultPlanType;
                        _userDTO.Status = SOMSightPlanStatus.Active;
                    }
                }

                if (planNull)
                {
                    _userDTO.UserPlan = new SOMSightPlanDTO()
                    {
                        Id = 0,
                        PlanName = "WITHOUT"
                    };
                }
            }
            return _userDTO;
        }

        /// <summary>
        /// Treats any user name containing "@" as not yet synced with the CRM. Each such user gets
        /// a new lead, and the account is renamed to the lead's GUID.
        /// </summary>
        public async Task SyncronizeUsers()
        {
            IEnumerable<UserDTO> _users = Mapper.Map<IEnumerable<User>, IEnumerable<UserDTO>>(await userRepository.GetAllUsersAsync());

            foreach (UserDTO usr in _users)
            {
                if (usr.UserName.Contains("@"))
                {
                    //This is an old user without sync with crm => do with him
                    var lead = new CRMLeadDTO()
                    {
                        CompanyName = usr.CompanyName,
                        FirstName = usr.FirstName,
                        LastName = usr.LastName,
                        JobTitle = usr.JobPosition,
                        Email = usr.Email,
                        Telephone = usr.Telephone,
                        City = usr.City,
                        CountryId = usr.CountryId != null ? usr.Country.CountryCode.Value : Guid.Empty,
                        CampaignId = usr.Campaign != null && usr.Campaign.CRMCampaignId.HasValue ? usr.Campaign.CRMCampaignId.Value : Guid.Empty,
                        NumberOfEmployees = usr.NroOfEmployees,
                        NumberOfPCs = usr.NroDevices,
                        Ownerid = new Guid(configUtility.GetDefaultCrmOwnerId()),
                        TenantName = usr.TenantName,
                        Linkedin = usr.Linkedin,
                        Facebook = usr.Facebook,
                        Instagram = usr.Instagram,
                        Youtube = usr.Youtube,
                        Twitter = usr.Twitter,
                        Google = usr.Google,
                        PersonalMail1 = usr.PersonalMail1,
                        PersonalMail2 = usr.PersonalMail2,
                        PersonalMail3 = usr.PersonalMail3
                    };

                    //Create Lead in CRM
                    Guid lguidResult = await CRMService.InsertCRMLeadAsync(lead);

                    //Update UserName with crm lead. Due to the new authentication platform, han changed the username format
                    usr.UserName = lguidResult.ToString();
                    // UpdateUserAsync finds the account by its old email name, because the new
                    // GUID name is not stored yet, and then saves the rename. A commit follows for
                    // each user, so users already renamed stay renamed if a later iteration fails.
                    await UpdateUserAsync(usr);
                    await unitOfWork.CommitAsync();
                }
            }
        }

        /// <summary>
        /// Looks up a CRM lead by email. A lead owned by the configured default owner is updated in
        /// place; otherwise a new lead is created, even when one with another owner exists. Either
        /// way, the account's user name becomes that lead's GUID.
        /// </summary>
        public async Task SyncronizeUserCRM(Guid pUserId)
        {
            UserDTO _user = Mapper.Map<User, UserDTO>(await userManager.FindByIdAsync(pUserId));
            if (_user != null)
            {
                //Check user exists in CRM => Update or create
                CRMLeadDTO _CRMlead = await CRMService.GetCRMLeadByEMailAsync(_user.Email);
                // Ownership decides update versus create: a lead with any other owner is left
                // untouched.
                if (_CRMlead != null && _CRMlead.Ownerid == new Guid(configUtility.GetDefaultCrmOwnerId()))
                {//Update user data
                    _CRMlead.CompanyName = _user.CompanyName;
                    _CRMlead.FirstName = _user.ContactName;
                    _CRMlead.LastName = _user.ContactLastName;
                    _CRMlead.Email = _user.Email;
                    _CRMlead.Telephone = _user.PhoneNumber;
                    _CRMlead.JobTitle = _user.JobPosition;
                    _CRMlead.City = _user.City;
                    _CRMlead.NumberOfEmployees = _user.NroOfEmployees;
                    _CRMlead.NumberOfPCs = _user.NroDevices;
                    if (_user.Campaign != null && _user.Campaign.CRMCampaignId.HasValue)
                    {
                        _CRMlead.CampaignId = _user.Campaign.CRMCampaignId.Value;
                    }

                    if (_user.CountryId.HasValue)
                    {
                        _CRMlead.CountryId = countryRepository.GetCRMIdByCountryId(_user.CountryId.Value);
                    }

                    if (_user.StateId.HasValue)
                    {
                        _CRMlead.StateId = await statesRepository.GetCRMIdByStateIdAsync(_user.StateId.Value);
                    }

                    await CRMService.UpdateCRMLeadAsync(_CRMlead, true);
                    // The entity is fetched again by email because _user is only a mapped DTO, and
                    // renaming must happen on the stored User.
                    User _userFind = await this.userManager.FindByEmailAsync(_user.Email);
                    _userFind.UserName = _CRMlead.Id.ToString();
                    this.userManager.Update(_userFind);
                }
                else
                {
                    _CRMlead = new CRMLeadDTO()
                    {
                        CompanyName = _user.CompanyName,
                        FirstName = _user.ContactName,
                        LastName = _user.ContactLastName,
                        Email = _user.Email,
                        Telephone = _user.PhoneNumber,
                        JobTitle = _user.JobPosition,
                        City = _user.City,
                        NumberOfEmployees = _user.NroOfEmployees,
                        NumberOfPCs = _user.NroDevices,
                        Ownerid = new Guid(configUtility.GetDefaultCrmOwnerId()),
                        TenantName = _user.TenantName,
                        Linkedin = _user.Linkedin,
                        Facebook = _user.Facebook,
                        Instagram = _user.Instagram,
                        Youtube = _user.Youtube,
                        Twitter = _user.Twitter,
                        Google = _user.Google,
                        PersonalMail1 = _user.PersonalMail1,
                        PersonalMail2 = _user.PersonalMail2,
                        PersonalMail3 = _user.PersonalMail3
                    };
                    // Campaign, country and state CRM ids are only set when the user has them;
                    // otherwise the new lead keeps the DTO's defaults.
                    if (_user.Campaign != null && _user.Campaign.CRMCampaignId.HasValue)
                    {
                        _CRMlead.CampaignId = _user.Campaign.CRMCampaignId.Value;
                    }

                    if (_user.CountryId.HasValue)
                    {
                        _CRMlead.CountryId = countryRepository.GetCRMIdByCountryId(_user.CountryId.Value);
                    }

                    if (_user.StateId.HasValue)
                    {
                        _CRMlead.StateId = await statesRepository.GetCRMIdByStateIdAsync(_user.StateId.Value);
                    }
                    // The GUID returned by the CRM becomes the new user name, just as in the
                    // update branch.
                    Guid createdCRMLeadId = await CRMService.InsertCRMLeadAsync(_CRMlead);
                    User _userFind = await this.userManager.FindByEmailAsync(_user.Email);
                    _userFind.UserName = createdCRMLeadId.ToString();
                    this.userManager.Update(_userFind);
                }
            }
        }
        /// <summary>
        /// Delegates removal to the repository and returns its integer result unchanged.
        /// </summary>
        public int RemoveUserOfSomsight(Guid pUserId)
        {
            return this.userRepository.RemoveUserOfSomsight(pUserId);
        }

        /// <summary>
        /// Returns every user mapped to DTOs, without filters, paging or plan data.
        /// </summary>
        public async Task<IEnumerable<UserDTO>> GetAllUsersAsync()
        {
            return Mapper.Map<IEnumerable<User>, IEnumerable<UserDTO>>(await userRepository.GetAllUsersAsync());
        }

        /// <summary>
        /// Delegates to the repository and returns its integer result.
        /// </summary>
        public int CleanUser(Guid pUserId)
        {
            return userRepository.CleanUser(pUserId);
        }

        /// <summary>
        /// The repository change is committed right away through the shared unit of work; the next
        /// method follows the same pattern for the advanced assessment flag.
        /// </summary>
        public async Task UpdateHasAssessmentBasicAsync(Guid pUserId)
        {
            await this.userRepository.UpdateHasAssessmentBasicAsync(pUserId);
            await this.unitOfWork.CommitAsync();
        }

        public async Task UpdateHasAssessmentAdvancedAsync(Guid pUserId)
        {
            await this.userRepository.UpdateHasAssessmentAdvancedAsync(pUserId);
            await this.unitOfWork.CommitAsync();
        }
    }
}
