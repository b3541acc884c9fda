/*
 * Manages per-tenant submodule constraints, which are rows that tie one submodule of a module to a
 * plan, country, campaign or user value inside a zone. The plain CRUD calls map DTOs to
 * NS_tblSubmoduleConstraint entities through the static AutoMapper Mapper and commit the shared
 * unit of work at once. The tenant-scoped queries load every constraint of a module and split them
 * by ModuleZoneEnum through GetConstraintByZone. They then either list the plans, countries,
 * campaigns or users not yet claimed in a zone, or group the claimed values per submodule with
 * display text. SaveSubModuleConstrainsAsync replaces a module's whole constraint set in a single
 * commit.
 */
using AutoMapper;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using ISOMSightRepositories.Users;
using IBelleTix;
using SOMSightModels;
using SOMSightModels.Shared;
using SOMSightModels.Users;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace BelleTix
{
    /// <summary>
    /// Implements ISubModuleConstraintService on top of the repositories and services injected
    /// below.
    /// </summary>
    public class SubModuleConstraintService : ISubModuleConstraintService
    {
        /// <summary>
        /// The constraint repository holds the rows this class writes. The country, campaign, user
        /// and plan sources are only read, to list candidates and to resolve display text.
        /// </summary>
        private readonly ISubModuleConstraintRepository subModuleConstraintRepository;
        private readonly ICountryRepository countryRepository;
        private readonly ICampaignRepository campaignRepository;
        private readonly IUserRepository userRepository;
        /// <summary>
        /// Shared by every write here: each write method queues its repository changes and then
        /// calls Commit or CommitAsync on it, so changes are persisted per call.
        /// </summary>
        protected IUnitOfWork unitOfWork;
        private readonly ISubModuleService subModuleService;
        private readonly IModuleService moduleService;
        private readonly ISOMSightPlanService somsightPlanService;

        /// <summary>
        /// Only stores the injected dependencies; nothing is called here.
        /// </summary>
        public SubModuleConstraintService(
            ISubModuleConstraintRepository pSubModuleConstraintRepository,
            ICountryRepository pCountryRepository,
            ICampaignRepository pCampaignRepository,
            IUserRepository pUserRepository,
            IUnitOfWork pUnitOfWork,
            ISubModuleService pSubModuleService,
            IModuleService pModuleService,
            ISOMSightPlanService pSomsightPlanService)
        {
            subModuleConstraintRepository = pSubModuleConstraintRepository;
            countryRepository = pCountryRepository;
            campaignRepository = pCampaignRepository;
            userRepository = pUserRepository;
            unitOfWork = pUnitOfWork;
            subModuleService = pSubModuleService;
            moduleService = pModuleService;
            somsightPlanService = pSomsightPlanService;
        }

        #region interface methods

        /// <summary>
        /// Maps the DTO to an entity, queues it and commits immediately, so each call is its own
        /// unit of work.
        /// </summary>
        public void Add(SubModuleConstraintDTO entity)
        {
            subModuleConstraintRepository.Add(Mapper.Map<SubModuleConstraintDTO, NS_tblSubmoduleConstraint>(entity));
            unitOfWork.Commit();
        }

        /// <summary>
        /// Same as Add for a sequence: all mapped entities are queued and then written with one
        /// Commit.
        /// </summary>
        public void AddRange(IEnumerable<SubModuleConstraintDTO> entities)
        {
            subModuleConstraintRepository.AddRange(Mapper.Map<IEnumerable<SubModuleConstraintDTO>, IEnumerable<NS_tblSubmoduleConstraint>>(entities));
            unitOfWork.Commit();
        }

        /// <summary>
        /// Filters in memory: GetAll first loads and maps every constraint row the repository
        /// returns. The predicate is then compiled and applied by LINQ to Objects over that mapped
        /// list.
        /// </summary>
        public IEnumerable<SubModuleConstraintDTO> Find(Expression<Func<SubModuleConstraintDTO, bool>> predicate)
        {
            return GetAll().AsQueryable().Where(predicate);
        }

        /// <summary>
        /// Reads one row by id and maps it to a DTO.
        /// </summary>
        public SubModuleConstraintDTO Get(int id)
        {
            return Mapper.Map<NS_tblSubmoduleConstraint, SubModuleConstraintDTO>(subModuleConstraintRepository.Get(id));
        }

        public IEnumerable<SubModuleConstraintDTO> GetAll()
        {
            return Mapper.Map<IEnumerable<NS_tblSubmoduleConstraint>, IEnumerable<SubModuleConstraintDTO>>(subModuleConstraintRepository.GetAll());
        }

        /// <summary>
        /// AutoMapper builds a new entity instance from the DTO, so the repository receives that
        /// object rather than one it loaded itself.
        /// </summary>
        public void Remove(SubModuleConstraintDTO entity)
        {
            subModuleConstraintRepository.Remove(Mapper.Map<SubModuleConstraintDTO, NS_tblSubmoduleConstraint>(entity));
            unitOfWork.Commit();
        }

        public void RemoveRange(IEnumerable<SubModuleConstraintDTO> entities)
        {
            subModuleConstraintRepository.RemoveRange(Mapper.Map<IEnumerable<SubModuleConstraintDTO>, IEnumerable<NS_tblSubmoduleConstraint>>(entities));
            unitOfWork.Commit();
        }
        #endregion

        /// <summary>
        /// Deletes every constraint of the module for the tenant, across all zones and submodules,
        /// in one commit.
        /// </summary>
        public async Task RemoveByModuleIDAndTenantIdAsync(int pModuleID, Guid pTenantId)
        {
            IEnumerable<NS_tblSubmoduleConstraint> _subModuleConstraints = await subModuleConstraintRepository.GetByModuleIDAndTenantIdAsync(pModuleID, pTenantId);
            subModuleConstraintRepository.RemoveRange(_subModuleConstraints);
            await unitOfWork.CommitAsync();
        }


        /// <summary>
        /// Returns the module's constraints for the tenant in all zones. The availability and
        /// grouping queries below start from this list and split it with GetConstraintByZone.
        /// </summary>
        public async Task<List<SubModuleConstraintDTO>> GetByModuleIDAndTenantIdAsync(int pModuleID, Guid pTenantId)
        {
            return Mapper.Map<List<NS_tblSubmoduleConstraint>, List<SubModuleConstraintDTO>>(await subModuleConstraintRepository.GetByModuleIDAndTenantIdAsync(pModuleID, pTenantId));
        }


        /// <summary>
        /// Lists tenant plans that no submodule of the module uses as a Plan-zone constraint.
        /// Matching is string equality between the plan Id and the stored Value: plan 7 is excluded
        /// when a constraint has Value "7", but not when it has "07". Results are new PlanDTO
        /// objects carrying only Id and Descripcion.
        /// </summary>
        public async Task<List<PlanDTO>> GetAvailablePlanSubModularityByModuleIdAndTenantIdAsync(int pModuleID, Guid pTenantId)
        {
            List<PlanDTO> Plans = new List<PlanDTO>();
            var allConstraints = await GetByModuleIDAndTenantIdAsync(pModuleID, pTenantId);
            var constrainPlan = GetConstraintByZone(allConstraints, (int)ModuleZoneEnum.Plan);
            var plans = await somsightPlanService.GetAllSOMSightPlanByTenantIdAsync(pTenantId);
            foreach (var p in plans)
            {
                // Exists scans the whole Plan-zone list for each plan, so the cost grows with
                // plans times constraints.
                if (!constrainPlan.Exists(d => d.Value == p.Id.ToString()))
                {
                    Plans.Add(new PlanDTO
                    {
                        Id = p.Id,
                        Descripcion = p.PlanName
                    });
                }
            }
            return Plans;
        }

        /// <summary>
        /// Same filtering for the Country zone. The candidate countries come from GetAllCountries,
        /// which takes no tenant id and is called synchronously. The mapped CountryDTO objects are
        /// returned as they are.
        /// </summary>
        public async Task<List<CountryDTO>> GetAvailableCountrySubModularityByModuleIdAndTenantIdAsync(int pModuleID, Guid pTenantId)
        {
            List<CountryDTO> Countries = new List<CountryDTO>();
            var allConstraints = await GetByModuleIDAndTenantIdAsync(pModuleID, pTenantId);
            IEnumerable<CountryDTO> countries = Mapper.Map<IEnumerable<NS_TblCountry>, IEnumerable<CountryDTO>>(countryRepository.GetAllCountries());
            var constrainCountries = GetConstraintByZone(allConstraints, (int)ModuleZoneEnum.Country);
            foreach (var p in countries)
            {
                if (!constrainCountries.Exists(d => d.Value == p.Id.ToString()))
                {
                    Countries.Add(p);
                }
            }
            return Countries;
        }

        /// <summary>
        /// Campaign-zone version: candidates are the tenant's campaigns mapped to CampaignDTO,
        /// minus those whose Id string appears as a Campaign-zone Value.
        /// </summary>
        public async Task<List<CampaignDTO>> GetAvailableCampaignSubModularityByModuleIdAndTenantIdAsync(int pModuleID, Guid pTenantId)
        {
            List<CampaignDTO> Campaigns = new List<CampaignDTO>();
            var allConstraints = await GetByModuleIDAndTenantIdAsync(pModuleID, pTenantId);
            IEnumerable<CampaignDTO> campaigns = Mapper.Map<IEnumerable<NS_TblCampaign>, IEnumerable<CampaignDTO>>(
                await campaignRepository.GetAllCampaignsByTenantIdAsync(pTenantId));
            var constraintCampaign = GetConstraintByZone(allConstraints, (int)ModuleZoneEnum.Campaign);
            foreach (var p in campaigns)
            {
                if (!constraintCampaign.Exists(d => d.Value == p.Id.ToString()))
                {
                    Campaigns.Add(p);
                }
            }
            return Campaigns;
        }

        /// <summary>
        /// User-zone version: users are returned as repository User objects, not DTOs. The Id is
        /// compared through ToString, so a stored Value only excludes a user when it has exactly
        /// the text form that the Guid's ToString produces.
        /// </summary>
        public async Task<List<User>> GetAvailableUserSubModularityByModuleIdAndTenantIdAsync(int pModuleID, Guid pTenantId)
        {
            List<User> Users = new List<User>();
            var allConstraints = await GetByModuleIDAndTenantIdAsync(pModuleID, pTenantId);
            IEnumerable<User> users = await userRepository.GetAllUsersByTenantIdAsync(pTenantId);
            var constrainUsers = GetConstraintByZone(allConstraints, (int)ModuleZoneEnum.User);
            foreach (var p in users)
            {
                if (!constrainUsers.Exists(d => d.Value == p.Id.ToString()))
                {
                    Users.Add(p);
                }
            }
            return Users;
        }

        /// <summary>
        /// Keeps the constraints of one zone id in a new list, which is empty when nothing matches,
        /// so callers can always use List.Exists on it.
        /// </summary>
        private List<SubModuleConstraintDTO> GetConstraintByZone(List<SubModuleConstraintDTO> pConstraintsList, int pZoneId)
        {
            return pConstraintsList.Where(x => x.ModuleZoneId == pZoneId).ToList();
        }

        /// <summary>
        /// Replaces the module's constraint set for the tenant with what was submitted, after first
        /// updating the default submodule through moduleService. Each of the four zone lists must
        /// be non-null, because foreach over null throws. Only a submodule's inner
        /// SubModuleConstraint may be null, and then that submodule gets no rows. Every row is
        /// saved with IsAllowed true, and duplicate values are kept as sent.
        /// </summary>
        public async Task SaveSubModuleConstrainsAsync(EditSubModularitySubmitDTO data)
        {
            await moduleService.UpdateDefaultSubModuleIdAsync(data.ModuleID, data.DefaultSubModuleId, data.TenantId);
            // Holds every new row from all four zones, so that the existing rows are only queued
            // for removal once the replacement set is fully built.
            var findCriteria = new List<SubModuleConstraintDTO>();
            // Plan rows: one per submitted value, tagged with the submodule it was listed under.
            foreach (var subModuleItemModel in data.SubModulePlanData)
            {
                if (subModuleItemModel.SubModuleConstraint != null)
                {
                    foreach (var constraint in subModuleItemModel.SubModuleConstraint)
                    {
                        findCriteria.Add(new SubModuleConstraintDTO
                        {
                            ModuleId = data.ModuleID,
                            ModuleZoneId = (int)ModuleZoneEnum.Plan,
                            SubModuleId = subModuleItemModel.SubModuleID,
                            Value = constraint.Value,
                            IsAllowed = true,
                            TenantId = data.TenantId
                        });
                    }
                }
            }
            // Country rows, same shape as the plan loop, with ModuleZoneId set to Country.
            foreach (var subModuleItemModel in data.SubModuleCountryData)
            {
                if (subModuleItemModel.SubModuleConstraint != null)
                {
                    foreach (var constraint in subModuleItemModel.SubModuleConstraint)
                    {
                        findCriteria.Add(new SubModuleConstraintDTO
                        {
                            ModuleId = data.ModuleID,
                            ModuleZoneId = (int)ModuleZoneEnum.Country,
                            SubModuleId = subModuleItemModel.SubModuleID,
                            Value = constraint.Value,
                            IsAllowed = true,
                            TenantId = data.TenantId
                        });
                    }
                }
            }
            // Campaign rows, same shape, with ModuleZoneId set to Campaign.
            foreach (var subModuleItemModel in data.SubModuleCampaignData)
            {
                if (subModuleItemModel.SubModuleConstraint != null)
                {
                    foreach (var constraint in subModuleItemModel.SubModuleConstraint)
                    {
                        findCriteria.Add(new SubModuleConstraintDTO
                        {
                            ModuleId = data.ModuleID,
                            ModuleZoneId = (int)ModuleZoneEnum.Campaign,
                            SubModuleId = subModuleItemModel.SubModuleID,
                            Value = constraint.Value,
                            IsAllowed = true,
                            TenantId = data.TenantId
                        });
                    }
                }
            }
            // User rows, same shape, with ModuleZoneId set to User.
            foreach (var subModuleItemModel in data.SubModuleUserData)
            {
                if (subModuleItemModel.SubModuleConstraint != null)
                {
                    foreach (var constraint in subModuleItemModel.SubModuleConstraint)
                    {
                        findCriteria.Add(new SubModuleConstraintDTO
                        {
                            ModuleId = data.ModuleID,
                            ModuleZoneId = (int)ModuleZoneEnum.User,
                            SubModuleId = subModuleItemModel.SubModuleID,
                            Value = constraint.Value,
                            IsAllowed = true,
                            TenantId = data.TenantId
                        });
                    }
                }
            }
            // Old rows of all zones are queued for removal and the new rows queued for insertion,
            // and both go out in one CommitAsync. A zone sent with no values therefore ends up
            // with no constraints: if every user entry has a null list, all User-zone rows of the
            // module are dropped.
            subModuleConstraintRepository.RemoveRange(await subModuleConstraintRepository.GetByModuleIDAndTenantIdAsync(data.ModuleID, data.TenantId));
            subModuleConstraintRepository.AddRange(Mapper.Map<IEnumerable<SubModuleConstraintDTO>, IEnumerable<NS_tblSubmoduleConstraint>>(findCriteria));
            await unitOfWork.CommitAsync();
        }

        /// <summary>
        /// Deletes the constraints of one zone of the module and leaves the other zones untouched.
        /// </summary>
        public async Task RemoveByModuleIdAndZoneIDAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId)
        {
            IEnumerable<NS_tblSubmoduleConstraint> _subModuleConstraints = await subModuleConstraintRepository.GetByModuleAndZoneIDAndTenantIdAsync(pModuleID, pZoneID, pTenantId);
            subModuleConstraintRepository.RemoveRange(_subModuleConstraints);
            await unitOfWork.CommitAsync();
        }

        /// <summary>
        /// Reads one zone's rows straight from the repository, unlike the methods above, which load
        /// all zones and filter in memory.
        /// </summary>
        public async Task<IEnumerable<SubModuleConstraintDTO>> GetByModuleIdAndZoneIdAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId)
        {
            return Mapper.Map<IEnumerable<NS_tblSubmoduleConstraint>, IEnumerable<SubModuleConstraintDTO>>(await subModuleConstraintRepository.GetByModuleAndZoneIDAndTenantIdAsync(pModuleID, pZoneID, pTenantId));
        }

        /// <summary>
        /// Builds one SubModuleItemDTO for each submodule of the module, holding that submodule's
        /// constraint values in one zone paired with display text. Every submodule appears, with an
        /// empty list when it has no constraints in the zone. An unmatched zone id falls to default
        /// and returns an empty list, after the constraints and submodules have already been
        /// loaded.
        /// </summary>
        public async Task<List<SubModuleItemDTO>> GetSubModuleDataByModuleIdAndZoneIDAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId)
        {
            var _result = new List<SubModuleItemDTO>();
            var allConstraints = await GetByModuleIDAndTenantIdAsync(pModuleID, pTenantId);
            var SubModuleList = await subModuleService.GetSubmodulesByModuleIdAsync(pModuleID);
            switch (pZoneID)
            {
                //plans
                case (int)ModuleZoneEnum.Plan:
                    var constrainsPlans = GetConstraintByZone(allConstraints, (int)ModuleZoneEnum.Plan);
                    var plans = await somsightPlanService.GetAllSOMSightPlanByTenantIdAsync(pTenantId);
                    // The loop runs over submodules, not constraints, so a constraint whose
                    // SubModuleId is not among the module's submodules is left out of the result.
                    foreach (var sm in SubModuleList)
                    {
                        var _subModuleId = sm.SubModuleId;
                        List<SubModuleConstraintDTO> _auxList = new List<SubModuleConstraintDTO>();
                        foreach (var _auxSubModuleConstraint in constrainsPlans.Where(x => x.SubModuleId == _subModuleId))
                        {
                            // Text is found by parsing Value as Int32 inside the FirstOrDefault
                            // predicate, so a non-numeric Value throws FormatException as soon as
                            // any plan is compared. If the plan list is empty, the predicate never
                            // runs and Text stays null. A numeric Value with no matching plan also
                            // gives null through ?.
                            _auxList.Add(new SubModuleConstraintDTO
                            {
                                Value = _auxSubModuleConstraint.Value,
                                Text = plans.FirstOrDefault(x => x.Id == Int32.Parse(_auxSubModuleConstraint.Value))?.PlanName
                            });
                        }
                        SubModuleItemDTO pSubModuleItemModel = new SubModuleItemDTO
                        {
                            SubModuleID = _subModuleId,
                            SubModuleConstraint = _auxList
                        };
                        _result.Add(pSubModuleItemModel);
                    }
                    break;
                //countries
                case (int)ModuleZoneEnum.Country:
                    var constrainCountries = GetConstraintByZone(allConstraints, (int)ModuleZoneEnum.Country);
                    IEnumerable<CountryDTO> countries = Mapper.Map<IEnumerable<NS_TblCountry>, IEnumerable<CountryDTO>>(countryRepository.GetAllCountries());
                    foreach (var sm in SubModuleList)
                    {
                        var _subModuleId = sm.SubModuleId;
                        List<SubModuleConstraintDTO> _auxList = new List<SubModuleConstraintDTO>();
                        foreach (var _auxSubModuleConstraint in constrainCountries.Where(x => x.SubModuleId == _subModuleId))
                        {
                            // Country names resolve the same way, from the full country list
                            // whatever the tenant.
                            _auxList.Add(new SubModuleConstraintDTO
                            {
                                Value = _auxSubModuleConstraint.Value,
                                Text = countries.FirstOrDefault(x => x.Id == Int32.Parse(_auxSubModuleConstraint.Value))?.CountryName
                            });
                        }
                        SubModuleItemDTO pSubModuleItemModel = new SubModuleItemDTO
                        {
                            SubModuleID = _subModuleId,
                            SubModuleConstraint = _auxList
                        };
                        _result.Add(pSubModuleItemModel);
                    }
                    break;
                //campaigns
                case (int)ModuleZoneEnum.Campaign:
                    var constrainCampaign = GetConstraintByZone(allConstraints, (int)ModuleZoneEnum.Campaign);
                    IEnumerable<CampaignDTO> campaigns = Mapper.Map<IEnumerable<NS_TblCampaign>, IEnumerable<CampaignDTO>>(
                        await campaignRepository.GetAllCampaignsByTenantIdAsync(pTenantId));
                    foreach (var sm in SubModuleList)
                    {
                        var _subModuleId = sm.SubModuleId;
                        List<SubModuleConstraintDTO> _auxList = new List<SubModuleConstraintDTO>();
                        foreach (var _auxSubModuleConstraint in constrainCampaign.Where(x => x.SubModuleId == _subModuleId))
                        {
                            // Campaign names: Value is parsed as Int32 and matched against the
                            // tenant's campaigns, and Name is null when none matches.
                            _auxList.Add(new SubModuleConstraintDTO
                            {
                                Value = _auxSubModuleConstraint.Value,
                                Text = campaigns.FirstOrDefault(x => x.Id == Int32.Parse(_auxSubModuleConstraint.Value))?.Name
                            });
                        }
                        SubModuleItemDTO pSubModuleItemModel = new SubModuleItemDTO
                        {
                            SubModuleID = _subModuleId,
                            SubModuleConstraint = _auxList
                        };
                        _result.Add(pSubModuleItemModel);
                    }
                    break;
                //users
                case (int)ModuleZoneEnum.User:
                    var constrainUsers = GetConstraintByZone(allConstraints, (int)ModuleZoneEnum.User);
                    IEnumerable<User> users = await userRepository.GetAllUsersByTenantIdAsync(pTenantId);
                    foreach (var sm in SubModuleList)
                    {
                        var _subModuleId = sm.SubModuleId;
                        List<SubModuleConstraintDTO> _auxList = new List<SubModuleConstraintDTO>();
                        foreach (var _auxSubModuleConstraint in constrainUsers.Where(x => x.SubModuleId == _subModuleId))
                        {
                            // Users are matched by converting Value with the Guid constructor,
                            // which throws FormatException for text that is not a valid Guid. The
                            // Email becomes the display text, or null when no user matches.
                            _auxList.Add(new SubModuleConstraintDTO
                            {
                                Value = _auxSubModuleConstraint.Value,
                                Text = users.FirstOrDefault(x => x.Id == new Guid(_auxSubModuleConstraint.Value))?.Email
                            });
                        }
                        SubModuleItemDTO pSubModuleItemModel = new SubModuleItemDTO
                        {
                            SubModuleID = _subModuleId,
                            SubModuleConstraint = _auxList
                        };
                        _result.Add(pSubModuleItemModel);
                    }
                    break;
                    // Zone ids other than the four handled ones add nothing, so the caller gets an
                    // empty list rather than an error.
                    default:
                    break;
            }
            return _result;
        }

    }
}
