/*
 * Stores and queries per-module, per-tenant constraints that mark plans, countries, campaigns and
 * users as allowed or not allowed for a module. Constraint DTOs are converted to and from
 * NS_tblModuleConstraint entities with AutoMapper's static Mapper, written through the constraint
 * repository, and persisted by a commit on the shared unit of work. Each of the four
 * Get...ModularityAsync methods loads a module's constraints for a tenant, keeps one zone with
 * GetConstraintByZone, and lists either the entities named by allowed or not-allowed constraints
 * or, for Available, the entities no constraint names. Saving and templating replace a module's
 * whole constraint set: existing rows are removed, new rows added, then one commit follows.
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
using System.Threading.Tasks;

namespace BelleTix
{
    public class ModuleConstraintService : IModuleConstraintService
    {
        private readonly IModuleConstraintRepository moduleConstraintRepository;
        private readonly ICountryRepository countryRepository;
        private readonly ICampaignRepository campaignRepository;
        private readonly IUserRepository userRepository;
        /// <summary>
        /// Used only by GetPlanModularityAsync, to list the tenant's plans.
        /// </summary>
        private ISOMSightPlanService somsightPlanService;
        /// <summary>
        /// Every write method in this class follows its repository calls with a Commit or
        /// CommitAsync on this unit of work.
        /// </summary>
        protected IUnitOfWork unitOfWork;
        #region "MODULAR"
        public ModuleConstraintService(IModuleConstraintRepository pModuleConstraintRepository, ICountryRepository pCountryRepository, ICampaignRepository pCampaignRepository, IUserRepository pUserRepository,
            ISOMSightPlanService pSomsightPlanService, IUnitOfWork pUnitOfWork)
        {
            moduleConstraintRepository = pModuleConstraintRepository;
            countryRepository = pCountryRepository;
            campaignRepository = pCampaignRepository;
            userRepository = pUserRepository;
            somsightPlanService = pSomsightPlanService;
            unitOfWork = pUnitOfWork;
        }

        public void Add(ModuleConstraintDTO entity)
        {
            // The DTO is mapped to an entity and committed at once, so each Add is its own commit.
            moduleConstraintRepository.Add(Mapper.Map<ModuleConstraintDTO, NS_tblModuleConstraint>(entity));
            unitOfWork.Commit();
        }

        public void AddRange(IEnumerable<ModuleConstraintDTO> entities)
        {
            // The whole collection is mapped and added, then committed once rather than once per
            // item.
            moduleConstraintRepository.AddRange(Mapper.Map<IEnumerable<ModuleConstraintDTO>, IEnumerable<NS_tblModuleConstraint>>(entities));
            unitOfWork.Commit();
        }

        public IEnumerable<ModuleConstraintDTO> Find(System.Linq.Expressions.Expression<Func<ModuleConstraintDTO, bool>> predicate)
        {
            throw new NotImplementedException();
        }

        public ModuleConstraintDTO Get(int id)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Removes only the constraints of one zone for the module and tenant; other zones of the
        /// same module are kept.
        /// </summary>
        public async Task RemoveByModuleAndZoneIDAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId) 
        {
            var constraints = await moduleConstraintRepository.GetByModuleAndZoneIDAndTenantIdAsync(pModuleID, pZoneID, pTenantId);
            moduleConstraintRepository.RemoveRange(constraints);
            await unitOfWork.CommitAsync();
        }
        /// <summary>
        /// Removes the module's constraints in every zone for this tenant, then commits.
        /// </summary>
        public async Task RemoveByModuleIDAndTenantIdAsync(int pModuleID, Guid pTenantId)
        {
            var constraints = await moduleConstraintRepository.GetByModuleIDAndTenantIdAsync(pModuleID, pTenantId);
            moduleConstraintRepository.RemoveRange(constraints);
            await unitOfWork.CommitAsync();
        }
        public IEnumerable<ModuleConstraintDTO> GetAll()
        {
            // No module or tenant filter is applied here; every row the repository returns is
            // mapped.
            return Mapper.Map<IEnumerable<NS_tblModuleConstraint>, IEnumerable<ModuleConstraintDTO>>(moduleConstraintRepository.GetAll());
        }

        public void Remove(ModuleConstraintDTO entity)
        {
            throw new NotImplementedException();
        }

        public void RemoveRange(IEnumerable<ModuleConstraintDTO> entities)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Returns a List rather than an IEnumerable because the modularity methods below call
        /// List.Exists on the zone-filtered results.
        /// </summary>
        public async Task<List<ModuleConstraintDTO>> GetByModuleIDAndTenantIdAsync(int pModuleID, Guid pTenantId)
        {
            var lstConstraint = await moduleConstraintRepository.GetByModuleIDAndTenantIdAsync(pModuleID, pTenantId);
            return Mapper.Map<List<NS_tblModuleConstraint>, List<ModuleConstraintDTO>>(lstConstraint);
        }

        /// <summary>
        /// Same query as RemoveByModuleAndZoneIDAndTenantIdAsync uses, but the rows are mapped and
        /// returned instead of deleted.
        /// </summary>
        public async Task<IEnumerable<ModuleConstraintDTO>> GetByModuleIdAndZoneIdAndTenantIdAsync(int pModuleID, int pZoneID, Guid pTenantId)
        {
            var constraints = await moduleConstraintRepository.GetByModuleAndZoneIDAndTenantIdAsync(pModuleID, pZoneID, pTenantId);
            return Mapper.Map<IEnumerable<NS_tblModuleConstraint>, IEnumerable<ModuleConstraintDTO>>(constraints);
        }

        /// <summary>
        /// Constraints refer to plans by comparing the constraint's Value string with the plan Id's
        /// ToString(). Example: plans 1, 2 and 3, with plan-zone constraints Value "1" IsAllowed
        /// false and Value "2" IsAllowed true: NotAllowed returns plan 1, Allowed returns plan 2,
        /// Available returns plan 3.
        /// </summary>
        public async Task<List<PlanDTO>> GetPlanModularityAsync(ModularityConstraintTypes pType, int pModuleID, Guid pTenantId)
        {
            List<PlanDTO> _result = new List<PlanDTO>();
            List<ModuleConstraintDTO> _currentPlanConstraints = new List<ModuleConstraintDTO>();
            List<ModuleConstraintDTO> _currentPlanZoneConstraints = new List<ModuleConstraintDTO>();
            List<ModuleConstraintDTO> _lstConstraints = await GetByModuleIDAndTenantIdAsync(pModuleID, pTenantId);

            // The zone filter comes first, so a constraint from another zone never matches a plan
            // even when its Value text equals a plan Id.
            _currentPlanZoneConstraints = GetConstraintByZone(_lstConstraints, (int)ModuleZoneEnum.Plan);            
            IEnumerable<SOMSightPlanDTO> _plans = await somsightPlanService.GetAllSOMSightPlanByTenantIdAsync(pTenantId);

            switch(pType)
            {
                case ModularityConstraintTypes.NotAllowed:
                    _currentPlanConstraints = _currentPlanZoneConstraints.Where(constraint => constraint.IsAllowed == false).ToList();
                    break;
                case ModularityConstraintTypes.Allowed:
                    _currentPlanConstraints = _currentPlanZoneConstraints.Where(constraint => constraint.IsAllowed == true).ToList();                    
                    break;
                case ModularityConstraintTypes.Available:
                    // Available keeps both allowed and not-allowed constraints, so a plan named by
                    // either kind is left out and only unconstrained plans are returned.
                    _currentPlanConstraints = _currentPlanZoneConstraints;
                    foreach(var _plan in _plans)
                    {
                        // Exists scans all plan-zone constraints for every plan, so the work grows
                        // with plans times constraints.
                        if (!_currentPlanConstraints.Exists(planConstraint => planConstraint.Value == _plan.Id.ToString()))
                        {
                            _result.Add(new PlanDTO { Id = _plan.Id, Descripcion = _plan.PlanName });
                        }
                    }
                    break;
            }

            // Available already built the result inside the switch; the other types build it here
            // from the filtered constraints.
            if(pType != ModularityConstraintTypes.Available)
            {
                foreach (var _planConstraint in _currentPlanConstraints)
                {
                    // SingleOrDefault throws if two plans have the same Id text; a constraint
                    // naming no plan of this tenant is skipped. Result order follows constraint
                    // order, and two constraints with the same Value add the plan twice.
                    var _plan = _plans.SingleOrDefault(plan => plan.Id.ToString() == _planConstraint.Value);
                    if (_plan != null)
                    {
                        // A new PlanDTO is built here, carrying the plan's Id and its PlanName as
                        // Descripcion.
                        _result.Add(new PlanDTO { Id = _plan.Id, Descripcion = _plan.PlanName });
                    }
                }
            }

            return _result;
        }

        /// <summary>
        /// Same selection as GetPlanModularityAsync, but over countries; country-zone constraints
        /// are matched by comparing Value with the country Id's ToString().
        /// </summary>
        public async Task<List<CountryDTO>> GetCountryModularityAsync(ModularityConstraintTypes pType, int pModuleID, Guid pTenantId)
        {
            List<CountryDTO> _result = new List<CountryDTO>();
            List<ModuleConstraintDTO> _currentCountryContraints = new List<ModuleConstraintDTO>();
            List<ModuleConstraintDTO> _currentCountryZoneContraints = new List<ModuleConstraintDTO>();
            List<ModuleConstraintDTO> _lstConstraints = await GetByModuleIDAndTenantIdAsync(pModuleID, pTenantId);
            
            _currentCountryZoneContraints = GetConstraintByZone(_lstConstraints, (int)ModuleZoneEnum.Country);
            // Countries come from GetAllCountries with no tenant argument; only the constraints
            // are scoped to the tenant.
            IEnumerable<CountryDTO> _countries = Mapper.Map<IEnumerable<NS_TblCountry>, IEnumerable<CountryDTO>>(countryRepository.GetAllCountries());
           

           

            switch (pType)
            {
                
                case ModularityConstraintTypes.NotAllowed:
                    _currentCountryContraints = _currentCountryZoneContraints.Where(contraint => contraint.IsAllowed == false).ToList();
                    break;
                case ModularityConstraintTypes.Allowed:
                    _currentCountryContraints = _currentCountryZoneContraints.Where(contraint => contraint.IsAllowed == true).ToList();
                    break;
                case ModularityConstraintTypes.Available:
                    _currentCountryContraints = _currentCountryZoneContraints;
                    foreach (var _country in _countries)
                    {
                        if (!_currentCountryContraints.Exists(countryConstraint => countryConstraint.Value == _country.Id.ToString()))
                        {
                            // The mapped CountryDTO itself is added, whereas the plan method
                            // builds a fresh DTO.
                            _result.Add(_country);
                        }
                    }
                    break;
            }

            if (pType != ModularityConstraintTypes.Available)
            {
                foreach (var _countryConstraint in _currentCountryContraints)
                {
                    var _country = _countries.SingleOrDefault(country => country.Id.ToString() == _countryConstraint.Value);
                    if (_country != null)
                    {
                        _result.Add(_country);
                    }
                }
            }

            return _result;
        }

        /// <summary>
        /// Same selection as GetPlanModularityAsync, over the tenant's campaigns in the campaign
        /// zone.
        /// </summary>
        public async Task<List<CampaignDTO>> GetCampaignModularityAsync(ModularityConstraintTypes pType, int pModuleID, Guid pTenantId)
        {
            List<CampaignDTO> _result = new List<CampaignDTO>();
            List<ModuleConstraintDTO> _currentCampaignContraints = null;
            List<ModuleConstraintDTO> _currentCampaignZoneContraints = new List<ModuleConstraintDTO>();
            List<ModuleConstraintDTO> _lstConstraints = await GetByModuleIDAndTenantIdAsync(pModuleID, pTenantId);

            _currentCampaignZoneContraints = GetConstraintByZone(_lstConstraints, (int)ModuleZoneEnum.Campaign);
            // Campaigns are loaded for the tenant only and mapped to CampaignDTO before matching.
            IEnumerable<CampaignDTO> _campaigns = Mapper.Map<IEnumerable<NS_TblCampaign>, IEnumerable<CampaignDTO>>(await campaignRepository.GetAllCampaignsByTenantIdAsync(pTenantId));


            switch (pType)
            {
                
                case ModularityConstraintTypes.NotAllowed:
                    _currentCampaignContraints = _currentCampaignZoneContraints.Where(constraint => constraint.IsAllowed == false).ToList();
                    break;
                case ModularityConstraintTypes.Allowed:
                    _currentCampaignContraints = _currentCampaignZoneContraints.Where(constraint => constraint.IsAllowed == true).ToList();
                    break;
                case ModularityConstraintTypes.Available:
                    _currentCampaignContraints = _currentCampaignZoneContraints;
                    foreach (var _campaign in _campaigns)
                    {
                        // Any campaign-zone constraint, allowed or not, keeps the campaign out of
                        // the Available result.
                        if (!_currentCampaignContraints.Exists(campaignConstraint => campaignConstraint.Value == _campaign.Id.ToString()))
                        {
                            _result.Add(_campaign);
                        }
                    }
                    break;
            }

            if (pType != ModularityConstraintTypes.Available)
            {
                foreach (var _campaignConstraint in _currentCampaignContraints)
                {
                    // SingleOrDefault throws if two campaigns share the same Id text; a constraint
                    // with no matching campaign adds nothing.
                    var _campaign = _campaigns.SingleOrDefault(campaign => campaign.Id.ToString() == _campaignConstraint.Value);
                    if (_campaign != null)
                    {
                        _result.Add(_campaign);
                    }
                }
            }

            return _result;
        }

        /// <summary>
        /// Same selection over the tenant's users, but users are returned as the User model with no
        /// mapping step.
        /// </summary>
        public async Task<List<User>> GetUserModularityAsync(ModularityConstraintTypes pType, int pModuleID, Guid pTenantId)
        {
            List<User> _result = new List<User>();
            List<ModuleConstraintDTO> _currentUserContraints = new List<ModuleConstraintDTO>();
            List<ModuleConstraintDTO> _currentUserZoneContraints = new List<ModuleConstraintDTO>();
            List<ModuleConstraintDTO> _lsConstraints = await GetByModuleIDAndTenantIdAsync(pModuleID, pTenantId);

            _currentUserZoneContraints = GetConstraintByZone(_lsConstraints, (int)ModuleZoneEnum.User);            
            var _users = await userRepository.GetAllUsersByTenantIdAsync(pTenantId);

            switch (pType)
            {
                case ModularityConstraintTypes.NotAllowed:
                    _currentUserContraints = _currentUserZoneContraints.Where(constraint => constraint.IsAllowed == false).ToList();
                    break;
                case ModularityConstraintTypes.Allowed:
                    _currentUserContraints = _currentUserZoneContraints.Where(constraint => constraint.IsAllowed == true).ToList();
                    break;
                case ModularityConstraintTypes.Available:
                    _currentUserContraints = _currentUserZoneContraints;
                    foreach (var _user in _users)
                    {
                        // A user named by any user-zone constraint, whichever IsAllowed it
                        // carries, is excluded from Available.
                        if (!_currentUserContraints.Exists(userConstraint => userConstraint.Value == _user.Id.ToString()))
                        {
                            _result.Add(_user);
                        }
                    }
                    break;
            }

            if (pType != ModularityConstraintTypes.Available)
            {
                foreach (var _userConstraint in _currentUserContraints)
                {
                    // Each matched user is added once per constraint that names it, in constraint
                    // order.
                    var _user = _users.SingleOrDefault(user => user.Id.ToString() == _userConstraint.Value);
                    if (_user != null)
                    {
                        _result.Add(_user);
                    }
                }
            }

            return _result;
        }

        /// <summary>
        /// Returns a new list, so callers that reassign or filter it do not change the list passed
        /// in. Example: constraints in zones 1, 2 and 2 with pZoneId 2 yield the last two.
        /// </summary>
        private List<ModuleConstraintDTO> GetConstraintByZone(List<ModuleConstraintDTO> pConstraintsList, int pZoneId)
        {
            return pConstraintsList.Where(x => x.ModuleZoneId == pZoneId).ToList();
        }

        /// <summary>
        /// Builds the module's complete new constraint set from eight submitted lists, two per
        /// zone, copying each item's Value and setting IsAllowed by the list it came from. Example:
        /// two non-allowed plans and one allowed country produce three rows. Each list must be
        /// non-null: a null list throws in its foreach before anything is removed.
        /// </summary>
        public async Task SaveModuleConstrainsAsync(EditModularitySubmitDTO data)
        {
            List<ModuleConstraintDTO> constrains = new List<ModuleConstraintDTO>();

            //Plan
            foreach (var item in data.NonAllowedPlanData)
                constrains.Add(new ModuleConstraintDTO { ModuleId = data.ModuleID, ModuleZoneId = (int)ModuleZoneEnum.Plan, Value = item.Value, IsAllowed = false, TenantId = data.TenantId });
            // Allowed plans are added after non-allowed ones; the order only affects insertion
            // order, not meaning.
            foreach (var item in data.AllowedPlanData)
                constrains.Add(new ModuleConstraintDTO { ModuleId = data.ModuleID, ModuleZoneId = (int)ModuleZoneEnum.Plan, Value = item.Value, IsAllowed = true, TenantId = data.TenantId });
            //Country
            foreach (var item in data.NonAllowedCountryData)
                constrains.Add(new ModuleConstraintDTO { ModuleId = data.ModuleID, ModuleZoneId = (int)ModuleZoneEnum.Country, Value = item.Value, IsAllowed = false, TenantId = data.TenantId });
            foreach (var item in data.AllowedCountryData)
                constrains.Add(new ModuleConstraintDTO { ModuleId = data.ModuleID, ModuleZoneId = (int)ModuleZoneEnum.Country, Value = item.Value, IsAllowed = true, TenantId = data.TenantId });
            //Campaign
            foreach (var item in data.NonAllowedCampaignData)
                constrains.Add(new ModuleConstraintDTO { ModuleId = data.ModuleID, ModuleZoneId = (int)ModuleZoneEnum.Campaign, Value = item.Value, IsAllowed = false, TenantId = data.TenantId });
            foreach (var item in data.AllowedCampaignData)
                constrains.Add(new ModuleConstraintDTO { ModuleId = data.ModuleID, ModuleZoneId = (int)ModuleZoneEnum.Campaign, Value = item.Value, IsAllowed = true, TenantId = data.TenantId });
            //User
            foreach (var item in data.NonAllowedUserData)
                constrains.Add(new ModuleConstraintDTO { ModuleId = data.ModuleID, ModuleZoneId = (int)ModuleZoneEnum.User, Value = item.Value, IsAllowed = false, TenantId = data.TenantId });
            foreach (var item in data.AllowedUserData)
                constrains.Add(new ModuleConstraintDTO { ModuleId = data.ModuleID, ModuleZoneId = (int)ModuleZoneEnum.User, Value = item.Value, IsAllowed = true, TenantId = data.TenantId });

            //Una vez calculada la nueva lista de constraints, se eliminan los existetnes en la DB
            moduleConstraintRepository.RemoveRange(await moduleConstraintRepository.GetByModuleIDAndTenantIdAsync(data.ModuleID, data.TenantId));
            // Removal and insertion are followed by one CommitAsync, so the module's constraints
            // are replaced rather than merged; a value submitted in both the allowed and
            // non-allowed list of a zone produces two rows with opposite IsAllowed.
            moduleConstraintRepository.AddRange(Mapper.Map<IEnumerable<ModuleConstraintDTO>, IEnumerable<NS_tblModuleConstraint>>(constrains));
            await unitOfWork.CommitAsync();
        }

        /// <summary>
        /// Copies every constraint of the source module onto the target module for one tenant,
        /// replacing the target's existing constraints. Example: source 5 with three constraints
        /// and target 8 with two leaves target 8 with three rows whose ModuleId is 8.
        /// </summary>
        public async Task<string> UseModuleAsTemplateAsync(int pSourceModuleId, int pTargetModuleId, Guid pTenantId)
        {
            // The message keeps this initial value unless an exception is caught below; callers
            // compare it to tell success from failure.
            string error = "";
            try
            {
                IEnumerable<ModuleConstraintDTO> _currentSourceContraints = Mapper.Map<IEnumerable<NS_tblModuleConstraint>, IEnumerable<ModuleConstraintDTO>>(await moduleConstraintRepository.GetByModuleIDAndTenantIdAsync(pSourceModuleId, pTenantId));

                List<ModuleConstraintDTO> _moduleConstraintList = new List<ModuleConstraintDTO>();
                // The copies are materialized into a list before the target's rows are removed, so
                // the copy is already built when the source and target ids are equal.
                foreach (var constraint in _currentSourceContraints)
                {
                    // Only zone, value and IsAllowed are carried over; ModuleId and TenantId come
                    // from the parameters.
                    _moduleConstraintList.Add(new ModuleConstraintDTO
                    {
                        ModuleId = pTargetModuleId,
                        ModuleZoneId = constraint.ModuleZoneId,
                        Value = constraint.Value,
                        IsAllowed = constraint.IsAllowed,
                        TenantId = pTenantId

                    });
                }
                // Target removal, insertion of the copies and the commit run inside the try, so
                // any failure among them is caught below.
                moduleConstraintRepository.RemoveRange(await moduleConstraintRepository.GetByModuleIDAndTenantIdAsync(pTargetModuleId, pTenantId));
                moduleConstraintRepository.AddRange(Mapper.Map<IEnumerable<ModuleConstraintDTO>, IEnumerable<NS_tblModuleConstraint>>(_moduleConstraintList));
                await unitOfWork.CommitAsync();
            }
            catch (Exception ex)
            {
                // Only the exception message is returned; the exception is not rethrown and its
                // stack trace is dropped.
                error = ex.Message;
            }


            return error;
        }

        #endregion "MODULAR"
    }
}
