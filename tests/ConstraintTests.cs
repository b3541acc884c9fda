/*
 * Checks the module and submodule constraint services, which record per module which plans,
 * countries, campaigns and users are allowed or not allowed and list what remains available. The
 * constructor saves a fresh tenant with three plans, two countries, two users and two campaigns,
 * and the tests refer to them only through the ids kept in the fields. Module constraints are
 * saved from one submission, saved again, copied to another module as a template and removed by
 * zone or by module. Submodule constraints are saved together with a default submodule and their
 * display texts are read per zone. Both tests also check failures: a returned error string from
 * the template copy and a thrown exception that leaves saved rows in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelleTix;
using IBelleTix;
using SOMSightModels;
using SOMSightModels.Shared;
using SOMSightModels.Users;
using SOMSightRepositories;
using SOMSightRepositories.Common;
using Xunit;

namespace SOMSight.Tests
{
    /// <summary>
    /// Makes local countries, which the CRM synchronisations would delete: in the CRM collection.
    /// </summary>
    [Collection("CRM")]
    public class ConstraintTests
    {
        /// <summary>
        /// One context per test instance; the constructor's rows are saved through it.
        /// </summary>
        private readonly SOMSightContext context = TestDb.NewContext();
        private readonly Guid tenantId = Guid.NewGuid();
        /// <summary>
        /// Submodule ids in the submodule test are derived from this value.
        /// </summary>
        private readonly int moduleId = new Random().Next(100000, int.MaxValue);
        /// <summary>
        /// plans[0] and plans[1], countries[0], campaigns[0] and users[0] are the ones constrained;
        /// plans[2] and every index-1 country, campaign and user stay unconstrained and must show
        /// as available.
        /// </summary>
        private readonly int[] plans, countries, campaigns;
        private readonly Guid[] users;

        /// <summary>
        /// Runs before every test. Country and user names carry the tenant id so they differ
        /// between tests, and each campaign names the first user as its creator.
        /// </summary>
        public ConstraintTests()
        {
            // Plans A, B and C get DisplayOrder 0, 1 and 2 from their index.
            var _plans = new[] { "A", "B", "C" }.Select((x, i) => new NS_TblSOMSightPlan { TenantId = tenantId, PlanName = x, DisplayOrder = i }).ToArray();
            var _countries = new[] { "1", "2" }.Select(x => new NS_TblCountry { CountryName = "Land " + x + tenantId }).ToArray();
            var _users = new[] { "a", "b" }.Select(x => new User { Id = Guid.NewGuid(), TenantId = tenantId, UserName = x + tenantId, Email = x + "@example.com" }).ToArray();
            var _campaigns = new[] { "X", "Y" }.Select(x => new NS_TblCampaign { TenantId = tenantId, Name = x, CampaingGuid = Guid.NewGuid(), CreatedById = _users[0].Id, CreatedDate = DateTime.Now }).ToArray();
            context.Add(new SOMSightModels.Tenant.NS_TblTenant { Id = tenantId });
            // Cast<object> lets the four entity arrays join into one sequence for a single
            // AddRange.
            context.AddRange(_plans.Cast<object>().Concat(_countries).Concat(_users).Concat(_campaigns));
            context.SaveChanges();
            // The int ids are read only after SaveChanges, which fills in the generated keys; user
            // ids were set up front.
            plans = _plans.Select(x => x.Id).ToArray();
            countries = _countries.Select(x => x.Id).ToArray();
            campaigns = _campaigns.Select(x => x.Id).ToArray();
            users = _users.Select(x => x.Id).ToArray();
        }

        /// <summary>
        /// Every repository and the unit of work use the given context, but the plan source is
        /// always built on the class's own context, so the disposed-context call in the template
        /// test still has live plans.
        /// </summary>
        private ModuleConstraintService Modules(SOMSightContext pContext)
        {
            return new ModuleConstraintService(new ModuleConstraintRepository(pContext), new CountryRepository(pContext), new CampaignRepository(pContext), new UserRepository(pContext), TestDb.Plans(context), new UnitOfWork(pContext));
        }

        /// <summary>
        /// Wraps each value's string form in a constraint DTO; with no arguments it returns an
        /// empty list, meaning no constraint of that kind.
        /// </summary>
        private static List<ModuleConstraintDTO> Values(params object[] pValues)
        {
            return pValues.Select(x => new ModuleConstraintDTO { Value = x.ToString() }).ToList();
        }

        /// <summary>
        /// A submission with five constraints: plan 0 not allowed, plan 1 allowed, country 0
        /// allowed, campaign 0 not allowed and user 0 allowed. What each zone leaves over, such as
        /// plans[2], is what the Available listings must return.
        /// </summary>
        private EditModularitySubmitDTO Submit(int pModuleId)
        {
            return new EditModularitySubmitDTO
            {
                ModuleID = pModuleId, TenantId = tenantId, NonAllowedPlanData = Values(plans[0]), AllowedPlanData = Values(plans[1]),
                NonAllowedCountryData = Values(), AllowedCountryData = Values(countries[0]), NonAllowedCampaignData = Values(campaigns[0]), AllowedCampaignData = Values(),
                NonAllowedUserData = Values(), AllowedUserData = Values(users[0])
            };
        }

        [Fact]
        public async Task ModuleConstraintsAreSavedAndListedByZoneAndType()
        {
            var _service = Modules(context);
            await _service.SaveModuleConstrainsAsync(Submit(moduleId));

            // Not allowed, allowed and available plans are disjoint: plan 0, plan 1 (listed by its
            // name B in Descripcion) and plan 2.
            Assert.Equal(new[] { plans[0] }, (await _service.GetPlanModularityAsync(ModularityConstraintTypes.NotAllowed, moduleId, tenantId)).Select(x => x.Id));
            Assert.Equal(new[] { "B" }, (await _service.GetPlanModularityAsync(ModularityConstraintTypes.Allowed, moduleId, tenantId)).Select(x => x.Descripcion));
            Assert.Equal(new[] { plans[2] }, (await _service.GetPlanModularityAsync(ModularityConstraintTypes.Available, moduleId, tenantId)).Select(x => x.Id));
            Assert.Equal(new int?[] { countries[0] }, (await _service.GetCountryModularityAsync(ModularityConstraintTypes.Allowed, moduleId, tenantId)).Select(x => x.Id));
            // Available countries may include rows from other tests, so only the two seeded ones
            // are checked.
            var _freeCountries = await _service.GetCountryModularityAsync(ModularityConstraintTypes.Available, moduleId, tenantId);
            Assert.Contains(_freeCountries, x => x.Id == countries[1]);
            Assert.DoesNotContain(_freeCountries, x => x.Id == countries[0]);
            Assert.Equal(new[] { campaigns[0] }, (await _service.GetCampaignModularityAsync(ModularityConstraintTypes.NotAllowed, moduleId, tenantId)).Select(x => x.Id));
            Assert.Equal(new[] { campaigns[1] }, (await _service.GetCampaignModularityAsync(ModularityConstraintTypes.Available, moduleId, tenantId)).Select(x => x.Id));
            Assert.Equal(new[] { users[0] }, (await _service.GetUserModularityAsync(ModularityConstraintTypes.Allowed, moduleId, tenantId)).Select(x => x.Id));
            Assert.Equal(new[] { users[1] }, (await _service.GetUserModularityAsync(ModularityConstraintTypes.Available, moduleId, tenantId)).Select(x => x.Id));
            // The plan zone holds two rows, one allowed and one not allowed.
            Assert.Equal(2, (await _service.GetByModuleIdAndZoneIdAndTenantIdAsync(moduleId, (int)ModuleZoneEnum.Plan, tenantId)).Count());

            var _again = Submit(moduleId);
            // The chained assignment gives all four properties the same empty list, leaving only
            // plan 1 allowed in the second submission.
            _again.NonAllowedPlanData = _again.AllowedCountryData = _again.NonAllowedCampaignData = _again.AllowedUserData = Values();
            await _service.SaveModuleConstrainsAsync(_again);
            // Only plan 1's value remains, so saving replaces the module's earlier constraints
            // instead of adding to them.
            Assert.Equal(new[] { plans[1].ToString() }, (await _service.GetByModuleIDAndTenantIdAsync(moduleId, tenantId)).Select(x => x.Value));
            // With plan 1's row removed, the allowed plan listing is expected to be empty.
            context.Plans.Remove(context.Plans.Find(plans[1]));
            context.SaveChanges();
            Assert.Empty(await _service.GetPlanModularityAsync(ModularityConstraintTypes.Allowed, moduleId, tenantId));
        }

        [Fact]
        public async Task AModuleIsUsedAsTemplateAndItsConstraintsRemovedByZoneAndModule()
        {
            var _service = Modules(context);
            // The target id sits next to the random source id; a stale User-zone row "old" is
            // added to it first.
            int _target = moduleId - 1;
            await _service.SaveModuleConstrainsAsync(Submit(moduleId));
            _service.Add(new ModuleConstraintDTO { ModuleId = _target, TenantId = tenantId, ModuleZoneId = (int)ModuleZoneEnum.User, Value = "old" });

            // An empty string means success; the copy must match the source by zone, value and
            // allowed flag, so the stale "old" row is not kept.
            Assert.Equal("", await _service.UseModuleAsTemplateAsync(moduleId, _target, tenantId));
            // Sorting the tuples makes the comparison independent of row order.
            var _source = (await _service.GetByModuleIDAndTenantIdAsync(moduleId, tenantId)).Select(x => Tuple.Create(x.ModuleZoneId, x.Value, x.IsAllowed)).OrderBy(x => x);
            Assert.Equal(_source, (await _service.GetByModuleIDAndTenantIdAsync(_target, tenantId)).Select(x => Tuple.Create(x.ModuleZoneId, x.Value, x.IsAllowed)).OrderBy(x => x));

            await _service.RemoveByModuleAndZoneIDAndTenantIdAsync(_target, (int)ModuleZoneEnum.Plan, tenantId);
            // Zones 2, 3 and 4 hold the country, campaign and user rows that remain after the plan
            // zone is removed.
            Assert.Equal(new[] { 2, 3, 4 }, (await _service.GetByModuleIDAndTenantIdAsync(_target, tenantId)).Select(x => x.ModuleZoneId).OrderBy(x => x));
            await _service.RemoveByModuleIDAndTenantIdAsync(_target, tenantId);
            Assert.Empty(await _service.GetByModuleIDAndTenantIdAsync(_target, tenantId));
            // The source keeps all five rows from Submit after the target is cleared.
            Assert.Equal(5, (await _service.GetByModuleIDAndTenantIdAsync(moduleId, tenantId)).Count);

            // A context disposed before use makes the copy fail; the service is expected to return
            // a non-empty error string rather than throw.
            var _disposed = TestDb.NewContext();
            _disposed.Dispose();
            Assert.NotEqual("", await Modules(_disposed).UseModuleAsTemplateAsync(moduleId, _target, tenantId));
        }

        /// <summary>
        /// One submodule item carrying a single constraint with the value's string form.
        /// </summary>
        private static List<SubModuleItemDTO> Items(int pSubModuleId, object pValue)
        {
            return new List<SubModuleItemDTO> { new SubModuleItemDTO { SubModuleID = pSubModuleId, SubModuleConstraint = new List<SubModuleConstraintDTO> { new SubModuleConstraintDTO { Value = pValue.ToString() } } } };
        }

        /// <summary>
        /// A repository whose AddRange always throws, so a save fails at the moment new submodule
        /// constraints are added.
        /// </summary>
        private class FailingAdds : SubModuleConstraintRepository
        {
            public FailingAdds(SOMSightContext pContext) : base(pContext) { }
            public override void AddRange(IEnumerable<NS_tblSubmoduleConstraint> entities) => throw new InvalidOperationException();
        }

        [Fact]
        public async Task SubModuleConstraintsAreSavedWithTheDefaultSubModuleListedAndRemoved()
        {
            // Submodule ids use the same last-five-digits-plus-suffix form, with suffixes 1 and 2.
            int _sub1 = moduleId % 100000 * 10 + 1, _sub2 = _sub1 + 1;
            context.SubModules.AddRange(new NS_tblSubModule { SubModuleId = _sub1, ModuleId = moduleId }, new NS_tblSubModule { SubModuleId = _sub2, ModuleId = moduleId });
            context.SaveChanges();
            var _subModules = new SubModuleService(new SubModuleRepository(context), new UnitOfWork(context));
            var _defaults = new ModuleDefaulSubModuleService(new ModuleDefaulSubModuleRepository(context), _subModules);
            var _service = new SubModuleConstraintService(new SubModuleConstraintRepository(context), new CountryRepository(context), new CampaignRepository(context),
                new UserRepository(context), new UnitOfWork(context), _subModules, _defaults, TestDb.Plans(context));
            // Submodule 2 is listed with no constraints and must still appear in the plan data
            // read back, with an empty list.
            var _planData = Items(_sub1, plans[0]);
            _planData.Add(new SubModuleItemDTO { SubModuleID = _sub2 });

            // Four constraints in all: plan 0 and campaign 0 on submodule 1, country 0 and user 0
            // on submodule 2, which is also made the default.
            await _service.SaveSubModuleConstrainsAsync(new EditSubModularitySubmitDTO
            {
                ModuleID = moduleId, TenantId = tenantId, DefaultSubModuleId = _sub2, SubModulePlanData = _planData,
                SubModuleCountryData = Items(_sub2, countries[0]), SubModuleCampaignData = Items(_sub1, campaigns[0]), SubModuleUserData = Items(_sub2, users[0])
            });

            // The save also stores the default submodule, read here through the default-submodule
            // service.
            Assert.Equal(_sub2, (await _defaults.GetByModuleIdAndTenantIdAsync(moduleId, tenantId)).DefaultSubModuleId);
            // Available plans exclude plan 0 and come in the order plan 1, plan 2.
            Assert.Equal(new[] { plans[1], plans[2] }, (await _service.GetAvailablePlanSubModularityByModuleIdAndTenantIdAsync(moduleId, tenantId)).Select(x => x.Id));
            var _freeCountries = await _service.GetAvailableCountrySubModularityByModuleIdAndTenantIdAsync(moduleId, tenantId);
            Assert.Contains(_freeCountries, x => x.Id == countries[1]);
            Assert.DoesNotContain(_freeCountries, x => x.Id == countries[0]);
            Assert.Equal(new[] { campaigns[1] }, (await _service.GetAvailableCampaignSubModularityByModuleIdAndTenantIdAsync(moduleId, tenantId)).Select(x => x.Id));
            Assert.Equal(new[] { users[1] }, (await _service.GetAvailableUserSubModularityByModuleIdAndTenantIdAsync(moduleId, tenantId)).Select(x => x.Id));

            var _plansData = await _service.GetSubModuleDataByModuleIdAndZoneIDAndTenantIdAsync(moduleId, (int)ModuleZoneEnum.Plan, tenantId);
            // Each entry is rendered as submodule id, colon, then value=text pairs; a plan's text
            // is its name, and submodule 2 has nothing after the colon.
            Assert.Equal(new[] { _sub1 + ":" + plans[0] + "=A", _sub2 + ":" }, _plansData.Select(x => x.SubModuleID + ":" + string.Join(",", x.SubModuleConstraint.Select(c => c.Value + "=" + c.Text))));
            var _texts = new List<string>();
            // Zones 2 to 4 hold one constraint each; their texts must be the country name, the
            // campaign name and the user's email, not the user name.
            for (int _zone = 2; _zone <= 4; _zone++)
            {
                _texts.Add((await _service.GetSubModuleDataByModuleIdAndZoneIDAndTenantIdAsync(moduleId, _zone, tenantId)).SelectMany(x => x.SubModuleConstraint).Single().Text);
            }

            Assert.Equal(new[] { "Land 1" + tenantId, "X", "a@example.com" }, _texts);
            // The country constraint belongs to submodule 2.
            Assert.Equal(_sub2, (await _service.GetByModuleIdAndZoneIdAndTenantIdAsync(moduleId, (int)ModuleZoneEnum.Country, tenantId)).Single().SubModuleId);

            // a failed save keeps the old constraints; those of a removed plan, campaign or user are listed without text
            using (var _other = TestDb.NewContext())
            {
                // Only the failing repository, a unit of work and the default-submodule service
                // are given, the rest are null; it runs on a second context, so nothing it tracks
                // reaches the context used by the later reads.
                var _failing = new SubModuleConstraintService(new FailingAdds(_other), null, null, null, new UnitOfWork(_other), null, _defaults, null);
                // The exception from AddRange is expected to reach the caller.
                await Assert.ThrowsAsync<InvalidOperationException>(() => _failing.SaveSubModuleConstrainsAsync(new EditSubModularitySubmitDTO
                {
                    ModuleID = moduleId, TenantId = tenantId, DefaultSubModuleId = _sub2, SubModulePlanData = Items(_sub1, plans[1]),
                    SubModuleCountryData = Items(_sub1, countries[1]), SubModuleCampaignData = Items(_sub1, campaigns[1]), SubModuleUserData = Items(_sub1, users[1])
                }));
            }

            // All four earlier constraints are still there after the failed save.
            Assert.Equal(4, (await _service.GetByModuleIDAndTenantIdAsync(moduleId, tenantId)).Count);
            context.RemoveRange(context.Plans.Find(plans[0]), context.Campaigns.Find(campaigns[0]), context.Users.Find(users[0]));
            context.SaveChanges();
            // Zones 1, 3 and 4 are those of the removed plan, campaign and user; the country in
            // zone 2 is still present.
            foreach (int _zone in new[] { 1, 3, 4 })
            {
                Assert.Null((await _service.GetSubModuleDataByModuleIdAndZoneIDAndTenantIdAsync(moduleId, _zone, tenantId)).SelectMany(x => x.SubModuleConstraint).Single().Text);
            }

            // Removing the plan zone leaves the country, campaign and user rows before the rest
            // are removed by module.
            await _service.RemoveByModuleIdAndZoneIDAndTenantIdAsync(moduleId, (int)ModuleZoneEnum.Plan, tenantId);
            Assert.Equal(new[] { 2, 3, 4 }, (await _service.GetByModuleIDAndTenantIdAsync(moduleId, tenantId)).Select(x => x.ModuleZoneId).OrderBy(x => x));
            await _service.RemoveByModuleIDAndTenantIdAsync(moduleId, tenantId);
            Assert.Empty(await _service.GetByModuleIDAndTenantIdAsync(moduleId, tenantId));
        }
    }
}
