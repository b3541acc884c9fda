/*
 * Exercises the plan, device-range, range-price and plan-modularity services against one test
 * database context per test. Each test builds services over the shared context field with fresh
 * repositories and units of work. It seeds data either through those services or by adding
 * entities straight to the context, then asserts on what the services return or on the stored
 * rows. xUnit creates a new class instance per test, so every test gets its own random tenant id,
 * and tenant-filtered queries see only that test's rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BelleTix;
using BelleTix.Utils;
using SOMSightModels;
using SOMSightModels.Payment;
using SOMSightModels.Shared;
using SOMSightRepositories;
using SOMSightRepositories.Common;
using Xunit;

namespace SOMSight.Tests
{
    public class PlansTests
    {
        /// <summary>
        /// Every service built in a test wraps this same context, so rows written by one service or
        /// by direct context inserts are visible to the others.
        /// </summary>
        private readonly SOMSightContext context = TestDb.NewContext();
        private readonly Guid tenantId = Guid.NewGuid();

        /// <summary>
        /// Builds a new range service on each call; callers use separate instances interchangeably
        /// because they all share the context.
        /// </summary>
        private DevicesByRangeService Ranges()
        {
            return new DevicesByRangeService(new DevicesByRangeRepository(context), new UnitOfWork(context));
        }

        /// <summary>
        /// Inserts a range and then finds its id by reading the tenant's ranges back and matching
        /// on the minimum. Single throws if two ranges of the tenant share pMin, so callers must
        /// use distinct minimums.
        /// </summary>
        private async Task<int> AddRange(int pMin, int pMax)
        {
            await Ranges().InsertDevicesByRangeAsync(new DevicesByRangeDTO { TenantId = tenantId, MinDevices = pMin, MaxDevices = pMax });
            return Ranges().GetAllDevicesByRangeByTenantId(tenantId).Single(x => x.MinDevices == pMin).Id;
        }

        [Fact]
        public async Task PlansAreInsertedWithZeroPricesAndTheFlagsMove()
        {
            // The range exists before the plans are inserted, so plan insertion has a range to
            // create price rows for (checked at the end of the test).
            int _rangeId = await AddRange(1, 10);
            var _service = TestDb.Plans(context);
            // Both plans ask to be default and starred, but the later insert takes both flags from
            // the earlier one: MarkAsStar ends as false, true and the default lookups return Pro.
            await _service.InsertSOMSightPlanAsync(new SOMSightPlanDTO { TenantId = tenantId, PlanName = "Basic", IsDefault = true, MarkAsStar = true });
            await _service.InsertSOMSightPlanAsync(new SOMSightPlanDTO { TenantId = tenantId, PlanName = "Pro", IsDefault = true, MarkAsStar = true, IsHighestPlan = true });

            var _all = await _service.GetAllSOMSightPlanByTenantIdAsync(tenantId);
            // Display orders are assigned in insertion order starting at 1.
            Assert.Equal(new[] { 1, 2 }, _all.Select(x => x.DisplayOrder));
            Assert.Equal(new[] { false, true }, _all.Select(x => x.MarkAsStar));
            Assert.Equal("Pro", (await _service.GetDefaultSOMSightPlanByTenantIdAsync(tenantId)).PlanName);
            Assert.Equal("Pro", _service.GetDefaultSOMSightPlanByTenantId(tenantId).PlanName);
            Assert.Equal("Pro", (await _service.GetHighestPlanByTenant(tenantId)).PlanName);
            Assert.Equal("Basic", (await _service.GetSOMSightPlanById(_all[0].Id)).PlanName);
            // Inserting a plan creates two price rows, both "0", for each existing range; here
            // only the second plan and the one range are checked.
            Assert.Equal(new[] { "0", "0" }, context.RangePricesByPlan.Where(x => x.SOMSightPlanId == _all[1].Id && x.RangeId == _rangeId).Select(x => x.Value));
        }

        [Fact]
        public async Task PlansAreFilteredPagedReorderedAndUpdated()
        {
            var _service = TestDb.Plans(context);
            foreach (var _name in new[] { "Gold", "Silver", "Bronze" })
            {
                await _service.InsertSOMSightPlanAsync(new SOMSightPlanDTO { TenantId = tenantId, PlanName = _name });
            }

            // The name filter "l" matches Gold and Silver but not Bronze.
            var _filter = new FilterSOMSightPlanDTO { SelectedTenantId = tenantId, PlanName = "l" };
            Assert.Equal(2, await _service.GetTotalPlansByTenantAsync(_filter));
            // Arguments are page 2 with page size 1, so the second of the two matches, Silver, is
            // returned.
            Assert.Equal("Silver", (await _service.GetAllSOMSightPlanByTenantIdAsync(_filter, 2, 1)).Single().PlanName);

            var _plans = await _service.GetAllSOMSightPlanByTenantIdAsync(tenantId);
            // Swapping the first and last display orders while Silver keeps 2 should reverse the
            // list after the update.
            _plans[0].DisplayOrder = 3;
            _plans[2].DisplayOrder = 1;
            // An empty string is the success result of the reorder.
            Assert.Equal("", await _service.UpdateOrderSOMSightPlanAsync(_plans));
            Assert.Equal(new[] { "Bronze", "Silver", "Gold" }, (await _service.GetAllSOMSightPlanByTenantIdAsync(tenantId)).Select(x => x.PlanName));

            // Renaming Silver and flagging it default moves the default to it, so the default
            // lookup returns Platinum.
            await _service.UpdateSingleSOMSightPlanAsync(new SOMSightPlanDTO { Id = _plans[1].Id, TenantId = tenantId, PlanName = "Platinum", IsDefault = true });
            Assert.Equal("Platinum", (await _service.GetDefaultSOMSightPlanByTenantIdAsync(tenantId)).PlanName);
            // An unknown id makes the reorder return a non-empty message instead of throwing.
            Assert.NotEqual("", await _service.UpdateOrderSOMSightPlanAsync(new[] { new SOMSightPlanDTO { Id = -1 } }));
        }

        [Fact]
        public async Task PricesByRangeAreSavedAndRead()
        {
            int _firstRange = await AddRange(1, 10);
            var _service = TestDb.Plans(context);
            await _service.InsertSOMSightPlanAsync(new SOMSightPlanDTO { TenantId = tenantId, PlanName = "Basic" });
            int _planId = (await _service.GetAllSOMSightPlanByTenantIdAsync(tenantId)).Single().Id;
            // The second range is added after the plan exists, so its prices come only from the
            // SavePricesByRange call below.
            int _secondRange = await AddRange(11, 50);

            // Each DTO carries both a monthly and an annual value for one plan and range.
            await _service.SavePricesByRange(new[]
            {
                new SOMSightPlanPricesByRangeDTO { SOMSightPlanId = _planId, RangeId = _firstRange, ValueMontly = 9, ValueAnual = 90 },
                new SOMSightPlanPricesByRangeDTO { SOMSightPlanId = _planId, RangeId = _secondRange, ValueMontly = 20, ValueAnual = 200 }
            });

            // A fresh service reads the prices back as decimals, in range order, together with
            // each range's bounds; the second entry carries MaxDevices 50 from the 11–50 range.
            var _read = (await TestDb.Plans(context).GetPricesByRange(tenantId, _planId)).ToList();
            Assert.Equal(new[] { 9m, 20m }, _read.Select(x => x.ValueMontly));
            Assert.Equal(new[] { 90m, 200m }, _read.Select(x => x.ValueAnual));
            Assert.Equal(50, _read[1].MaxDevices);
        }

        [Fact]
        public async Task RangePricesAreReadByPlanCycleAndRange()
        {
            // The lookup at the end is not tenant-filtered, so a random high range id keeps rows
            // from other tests out of its Single call.
            int _rangeId = new Random().Next(1000000, int.MaxValue);
            // The plan is never added on its own; it is inserted through the price rows'
            // navigation property, and its Id is filled in by SaveChanges.
            var _plan = new NS_TblSOMSightPlan { TenantId = tenantId };
            context.RangePricesByPlan.Add(new NS_TblRangePriceByPlan { SOMSightPlan = _plan, RangeId = _rangeId, PaymentTimeCycle = PaymentTimeCycle.Monthly, Value = "12" });
            context.RangePricesByPlan.Add(new NS_TblRangePriceByPlan { SOMSightPlan = _plan, RangeId = _rangeId, PaymentTimeCycle = PaymentTimeCycle.Annual, Value = "120" });
            context.SaveChanges();
            var _service = new RangePriceByPlanService(new RangePriceByPlanRepository(context), new UnitOfWork(context));

            // The synchronous lookup returns just the stored value string, while the async one
            // returns the row.
            Assert.Equal("12", _service.GetPriceByPlanAndRangeAndPaymentTimeCycle(_plan.Id, PaymentTimeCycle.Monthly, _rangeId));
            Assert.Equal("120", (await _service.GetRangePricePlanAsync(_plan.Id, PaymentTimeCycle.Annual, _rangeId)).Value);
            Assert.Equal("12", _service.GetRangePricePlansAsync(PaymentTimeCycle.Monthly, _rangeId).Single().Value);
        }

        [Fact]
        public async Task DeviceRangesAreListedPagedCountedAndUpdated()
        {
            // The 11–50 range is inserted first, yet page 2 of size 1 returns it, so the listing
            // does not follow insertion order.
            await AddRange(11, 50);
            int _id = await AddRange(1, 10);
            var _service = Ranges();
            var _filter = new FilterDevicesByRangeDTO { SelectedTenantId = tenantId };

            Assert.Equal(2, await _service.GetTotalDevicesByRangeByTenantAsync(_filter));
            Assert.Equal(11, (await _service.GetAllDevicesByRangeByTenantIdAsync(_filter, 2, 1)).Single().MinDevices);
            // A range with another random tenant id makes the all-tenant count exceed this
            // tenant's two.
            context.DevicesByRanges.Add(new NS_TblDevicesByRange { TenantId = Guid.NewGuid() });
            context.SaveChanges();
            Assert.True(await _service.GetTotalDevicesByRangeByTenantAsync(new FilterDevicesByRangeDTO { AllTenant = true }) > 2);

            var _range = await _service.GetDevicesByRangeById(_id);
            _range.MaxDevices = 5;
            await _service.UpdateDevicesByRangeAsync(_range);
            // After shrinking the 1–10 range to 1–5, the tenant listing still puts it first,
            // giving max devices 5 then 50.
            Assert.Equal(new[] { 5, 50 }, Ranges().GetAllDevicesByRangeByTenantId(tenantId).Select(x => x.MaxDevices));
        }

        [Fact]
        public async Task PlanModularityIsInsertedDefinedWithTranslatedCycleAndDeleted()
        {
            // Pro has the lower DisplayOrder and is starred, so it should come first in the
            // definitions. The Reports module has no tenant, Alerts is visible and Users is
            // hidden.
            var _pro = new NS_TblSOMSightPlan { TenantId = tenantId, PlanName = "Pro", MarkAsStar = true, DisplayOrder = 1 };
            var _basic = new NS_TblSOMSightPlan { TenantId = tenantId, PlanName = "Basic", DisplayOrder = 2 };
            var _reports = new NS_TblSOMSightOfferedModule { TraslatorAdministrator_NameTextIdent = "Reports" };
            var _alerts = new NS_TblSOMSightOfferedModule { TenantId = tenantId, TraslatorAdministrator_NameTextIdent = "Alerts", VisibilityMode = RealLifeModuleVisibilityMode.Visible };
            var _users = new NS_TblSOMSightOfferedModule { TenantId = tenantId, TraslatorAdministrator_NameTextIdent = "Users", VisibilityMode = RealLifeModuleVisibilityMode.Hidden };
            context.AddRange(_pro, _basic, _reports, _alerts, _users);
            context.SaveChanges();
            // A price row exists only for Pro on the monthly cycle, so Basic's price is expected
            // to come back as "0".
            int _rangeId = new Random().Next(1000000, int.MaxValue);
            context.RangePricesByPlan.Add(new NS_TblRangePriceByPlan { SOMSightPlanId = _pro.Id, RangeId = _rangeId, PaymentTimeCycle = PaymentTimeCycle.Monthly, Value = "30" });
            context.SaveChanges();
            // A unique language name keeps the translation file written below from clashing with
            // other runs. The test relies on cycle names being translated from the JSON file of
            // that name in the configured translation folder.
            string _language = "t" + Guid.NewGuid().ToString("N");
            string _folder = System.Configuration.ConfigurationManager.AppSettings["TranslationFilesFolder"];
            Directory.CreateDirectory(_folder);
            File.WriteAllText(Path.Combine(_folder, _language + ".json"), "{\"Monthly\": \"Mensual\", \"Annual\": \"Anual\"}");

            var _service = new SOMSightPlanModularityService(new SOMSightPlanModularityRepository(context), new RangePriceByPlanService(new RangePriceByPlanRepository(context), new UnitOfWork(context)), new UnitOfWork(context), new TranslatorUtility());
            // Builds a modularity item linking one plan to one offered module with a value string
            // for this tenant.
            Func<NS_TblSOMSightPlan, NS_TblSOMSightOfferedModule, string, SOMSightPlanModularityDTO> _item = (p, m, v) => new SOMSightPlanModularityDTO { TenantId = tenantId, SOMSightPlanId = p.Id, SOMSightOferedModuleId = m.Id, Value = v };
            // The values are "0" for Basic-Reports, "1" for three links and "25" for Pro-Users.
            await _service.InsertSOMSightPlanModularityAsync(new[] { _item(_basic, _reports, "0"), _item(_basic, _alerts, "1"), _item(_pro, _reports, "1"), _item(_pro, _alerts, "1"), _item(_pro, _users, "25") });

            // Definitions come back in display order, Pro then Basic. Pro's details list the
            // module names, with the value appended as "Users 25" for the non-"1" value. A hidden
            // module still appears here.
            var _definitions = _service.GetPlansDefinition(tenantId, PaymentTimeCycle.Monthly, _rangeId, _language).ToList();
            Assert.Equal(new[] { "Pro", "Basic" }, _definitions.Select(x => x.PlanName));
            Assert.Equal(new[] { "30", "0" }, _definitions.Select(x => x.PlanPrice));
            Assert.True(_definitions[0].IsStarred);
            Assert.Equal("Mensual", _definitions[0].PlanPaymentCycleDescription);
            Assert.Equal(new[] { "Alerts", "Reports", "Users 25" }, _definitions[0].PlanDefinitionDetails.Select(x => x.DetailName).OrderBy(x => x));
            // Changing only the cycle switches the translated description to the annual text.
            Assert.Equal("Anual", _service.GetPlansDefinition(tenantId, PaymentTimeCycle.Annual, _rangeId, _language).First().PlanPaymentCycleDescription);
            // Basic's Reports link has value "0" and is left out of its definition, leaving only
            // Alerts.
            Assert.Equal(new[] { "Alerts" }, (await _service.GetPlanDefinitionByPlan(tenantId, _basic.Id)).PlanDefinitionDetails.Select(x => x.DetailName));
            // The constraint list still holds both of Basic's rows, including the "0" one.
            Assert.Equal(2, (await _service.GetSOMSightPlanModularityConstraintsByTenantIdAndSOMSightPlanIdAsync(tenantId, _basic.Id)).Count);

            // Deleting by offered module removes the Alerts rows of both plans, taking the five
            // rows down to three.
            await _service.DeleteSOMSightPlanModulariByTenantIdyAndOferedModuleIdAsync(tenantId, _alerts.Id);
            Assert.Equal(3, (await _service.GetAllSOMSightPlanModularityConstraintsByTenantIdAndSOMSightPlanIdAsync(tenantId)).Count);
            await _service.DeleteSOMSightPlanModularitByTenantIdyAsync(tenantId);
            Assert.Empty(await _service.GetAllSOMSightPlanModularityConstraintsByTenantIdAndSOMSightPlanIdAsync(tenantId));
        }
    }
}
