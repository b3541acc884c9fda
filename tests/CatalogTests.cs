/*
 * Exercises the catalogue services for submodules, module order, default submodules, offered
 * modules and their order, translation classifications, temporary users and the CRM queue. Each
 * service is built from its repository and a UnitOfWork over the same SOMSightContext. Every test
 * keys its rows with a fresh GUID tenant or a random module id, so its assertions pick out only
 * its own rows. Where a result must have reached the database and not only the change tracker, it
 * is read back through a second context from TestDb.NewContext. The offered-module service is
 * composed with an order service, so changes made through one are checked through the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelleTix;
using IBelleTix;
using SOMSightModels;
using SOMSightModels.Users;
using SOMSightRepositories;
using SOMSightRepositories.Common;
using Xunit;

namespace SOMSight.Tests
{
    public class CatalogTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// context; the store behind it is shared, as the second contexts below read back what this
        /// one saved.
        /// </summary>
        private readonly SOMSightContext context = TestDb.NewContext();

        /// <summary>
        /// Repository and unit of work wrap the same context, so they share one change tracker; the
        /// helper is called again wherever a submodule service is needed, also as a dependency.
        /// </summary>
        private SubModuleService SubModules()
        {
            return new SubModuleService(new SubModuleRepository(context), new UnitOfWork(context));
        }

        /// <summary>
        /// Adds one submodule per suffix under a new random module id and returns that id. Each
        /// submodule id is the module id's last five digits followed by the suffix: module 1234567
        /// with suffix 3 gives 34567 * 10 + 3 = 345673. Tests rebuild ids with the same formula
        /// instead of reading them back.
        /// </summary>
        private int AddSubModules(params int[] pSubModuleIds)
        {
            // The range starts at 100000, so the id never equals the fixed module ids 1, 2 or -1
            // the tests pass elsewhere.
            int _moduleId = new Random().Next(100000, int.MaxValue);
            foreach (var _id in pSubModuleIds)
            {
                context.SubModules.Add(new NS_tblSubModule { SubModuleId = _moduleId % 100000 * 10 + _id, ModuleId = _moduleId });
            }

            // Saved at once, so queries through any context, not just the tracker, find the rows.
            context.SaveChanges();
            return _moduleId;
        }

        [Fact]
        public async Task SubModulesAreListedFlaggedAndOrderedByModule()
        {
            // Suffixes go in as 3 then 1, so the order asserted below cannot come from insertion
            // order.
            int _moduleId = AddSubModules(3, 1);
            var _service = SubModules();

            // GetAll spans every module, so the count is taken only over the module just added.
            Assert.Equal(2, _service.GetAll().Count(x => x.ModuleId == _moduleId));
            int _firstId = _moduleId % 100000 * 10 + 1;
            Assert.Equal(_moduleId, _service.Get(_firstId).ModuleId);
            // The flags are read by position, so they are expected in the order of the input
            // modules; module -1 has no rows and gets false.
            var _flags = await _service.GetAllSubmodulesAsync(new[] { new ModuleDTO { Id = _moduleId }, new ModuleDTO { Id = -1 } });
            Assert.True(_flags[0].HasSubmodules);
            Assert.False(_flags[1].HasSubmodules);
            Assert.True(await _service.ExistSubmodulesAsync(_moduleId));
            Assert.False(await _service.ExistSubmodulesAsync(-1));
            var _ordered = await _service.GetSubmodulesByModuleIdAsync(_moduleId);
            // Expected ascending by submodule id: suffix 1 (the first id) before suffix 3 (first
            // id + 2).
            Assert.Equal(new[] { _firstId, _firstId + 2 }, _ordered.Select(x => x.SubModuleId));
        }

        [Fact]
        public async Task ModuleOrderIsCreatedReadAndSavedByTheRepository()
        {
            var _tenantId = Guid.NewGuid();
            var _service = new ModuleOrderService(new ModuleOrderRepository(context), new UnitOfWork(context));
            // Creates the tenant's order rows for modules 1 and 2 before the save below changes
            // their Order values.
            _service.AddAllModuleOrderByTenantId(new[] { new ModuleDTO { Id = 1 }, new ModuleDTO { Id = 2 } }, _tenantId);

            await _service.SaveModuleOrderByTenantIdAsync(_tenantId, new[] { new ModuleOrderDTO { ModuleId = 1, Order = 5 }, new ModuleOrderDTO { ModuleId = 2, Order = 4 } });

            using (var _other = TestDb.NewContext())
            {
                // The second context reads from the database, so the check fails if the save only
                // changed tracked entities; module 2 with Order 4 must come before module 1 with
                // Order 5.
                var _read = await new ModuleOrderService(new ModuleOrderRepository(_other), new UnitOfWork(_other)).GetAllByTenantIdAsync(_tenantId);
                Assert.Equal(new[] { 2, 1 }, _read.Select(x => x.ModuleId));
            }
        }

        [Fact]
        public async Task DefaultSubModulesAreCreatedPerModuleAndChanged()
        {
            int _moduleId = AddSubModules(1, 2);
            var _tenantId = Guid.NewGuid();
            var _service = new ModuleDefaulSubModuleService(new ModuleDefaulSubModuleRepository(context), SubModules());

            // Only the tenant is passed, so the service decides which modules get a default row;
            // the module just added must get its suffix-1 submodule as default.
            var _created = await _service.AddAllModuleDefaultSubModuleByTenantIdAsync(_tenantId);
            // Equal counts of rows and of distinct module ids mean no module got two default rows.
            Assert.Equal(_created.Count(), _created.Select(x => x.ModuleId).Distinct().Count());
            Assert.Equal(_created.Count(), (await _service.GetAllByTenantIdAsync(_tenantId)).Count());
            Assert.Equal(_moduleId % 100000 * 10 + 1, (await _service.GetByModuleIdAndTenantIdAsync(_moduleId, _tenantId)).DefaultSubModuleId);

            // Switches the default to the suffix-2 submodule, which the next read must return.
            await _service.UpdateDefaultSubModuleIdAsync(_moduleId, _moduleId % 100000 * 10 + 2, _tenantId);
            Assert.Equal(_moduleId % 100000 * 10 + 2, (await _service.GetByModuleIdAndTenantIdAsync(_moduleId, _tenantId)).DefaultSubModuleId);
        }

        private SOMSightOfferedModuleOrderService OfferedOrders()
        {
            return new SOMSightOfferedModuleOrderService(new SOMSightOfferedModuleOrderRepository(context), new UnitOfWork(context));
        }

        /// <summary>
        /// The offered-module service is handed its own order service, so inserting or deleting an
        /// offered module changes the tenant's order rows, as the GetOrderMaxAsync checks show.
        /// </summary>
        private SOMSightOfferedModuleService OfferedModules()
        {
            return new SOMSightOfferedModuleService(new SOMSightOfferedModuleRepository(context), new UnitOfWork(context), OfferedOrders());
        }

        [Fact]
        public async Task OfferedModulesAreInsertedRenamedEditedAndDeleted()
        {
            var _tenantId = Guid.NewGuid();
            var _service = OfferedModules();
            // The plans are saved first so their database ids exist for the plan list passed to
            // the insert.
            var _plans = new[] { new NS_TblSOMSightPlan { TenantId = _tenantId }, new NS_TblSOMSightPlan { TenantId = _tenantId } };
            context.Plans.AddRange(_plans);
            context.SaveChanges();
            // After passing 3 and the two plan ids, the test expects an order maximum of 4 and one
            // PlanModularities row per plan.
            await _service.InsertSOMSightOfferedModuleAsync(new SOMSightOfferedModuleDTO { TenantId = _tenantId, TraslatorAdministrator_NameTextIdent = "A", ReferedModuleId = 77 }, 3, new List<int> { _plans[0].Id, _plans[1].Id });
            // The tenant is new, so Single finds exactly the module just inserted.
            var _module = (await _service.GetAllSOMSightOfferedModuleByTenantIdAsync(_tenantId)).Single(x => x.TenantId == _tenantId);
            Assert.Equal(4, await OfferedOrders().GetOrderMaxAsync(_tenantId));
            Assert.Equal(2, context.PlanModularities.Count(x => x.SOMSightOferedModuleId == _module.Id));

            _module.TraslatorAdministrator_NameTextIdent = "B";
            await _service.UpdateSOMSightOfferedModuleNameTextIdentAsync(new[] { _module }, _tenantId);
            Assert.Contains(_service.GetOfferedModulesByModule(77), x => x.Id == _module.Id && x.TraslatorAdministrator_NameTextIdent == "B");

            _module.ReferedModuleId = 78;
            _service.EditOfferedModule(new[] { _module });
            // EditOfferedModule is synchronous; the module must now be found under referred module
            // 78 instead of 77.
            Assert.Contains(_service.GetOfferedModulesByModule(78), x => x.Id == _module.Id);

            await _service.DeleteSOMSightOfferedModuleByIdAsync(_module.Id);
            Assert.DoesNotContain(await _service.GetAllSOMSightOfferedModuleByTenantIdAsync(_tenantId), x => x.Id == _module.Id);
            // With the tenant's only offered module gone, its order maximum falls back to 0.
            Assert.Equal(0, await OfferedOrders().GetOrderMaxAsync(_tenantId));
        }

        [Fact]
        public async Task OfferedModuleOrderIsInsertedThenUpdatedAndExtended()
        {
            var _tenantId = Guid.NewGuid();
            var _service = OfferedModules();
            var _first = new SortOfferedInformationDTO { TenantId = _tenantId, ModuleOrderList = new[] { new SOMSightOfferedModuleOrderDTO { OfferedModuleId = 1, Order = 1 } } };
            // A fresh tenant has no order rows, so this call inserts; an empty string is the
            // success result.
            Assert.Equal("", await _service.UpdateModuleOrderAsync(_first));

            var _second = new SortOfferedInformationDTO
            {
                TenantId = _tenantId,
                ModuleOrderList = new[] { new SOMSightOfferedModuleOrderDTO { OfferedModuleId = 1, Order = 2 }, new SOMSightOfferedModuleOrderDTO { OfferedModuleId = 2, Order = 1 } }
            };
            Assert.Equal("", await _service.UpdateModuleOrderAsync(_second));

            var _orders = await OfferedOrders().GetAllByTenantIdAsync(_tenantId);
            // Module 1 moved to Order 2 and module 2 added at Order 1; the list is read back by
            // Order, giving 2 then 1.
            Assert.Equal(new[] { 2, 1 }, _orders.Select(x => x.OfferedModuleId));

            // one module dropped and a new one added: the new one is still appended
            _second.ModuleOrderList = new[] { new SOMSightOfferedModuleOrderDTO { OfferedModuleId = 2, Order = 1 }, new SOMSightOfferedModuleOrderDTO { OfferedModuleId = 3, Order = 2 } };
            Assert.Equal("", await _service.UpdateModuleOrderAsync(_second));
            // Module 1, left out of the list, is not deleted and is expected first, then 2 and 3.
            Assert.Equal(new[] { 1, 2, 3 }, (await OfferedOrders().GetAllByTenantIdAsync(_tenantId)).Select(x => x.OfferedModuleId));
        }

        [Fact]
        public async Task OfferedModuleOrderIsCreatedForATenantAndDeleted()
        {
            var _tenantId = Guid.NewGuid();
            var _service = OfferedOrders();
            await _service.AddAllSOMSightOfferedModuleOrderByTenantIdAsync(new[] { new SOMSightOfferedModuleDTO { Id = 5 }, new SOMSightOfferedModuleDTO { Id = 9 } }, _tenantId);
            // Order rows are created for offered modules 5 and 9; the maximum is expected to be 9,
            // the larger id.
            Assert.Equal(9, await _service.GetOrderMaxAsync(_tenantId));

            await _service.SaveModuleOrderByTenantIdAsync(_tenantId, new[] { new SOMSightOfferedModuleOrderDTO { OfferedModuleId = 5, Order = 10 } });
            await _service.DeleteSOMSightOfferedModuleOrdernAsync(_tenantId, 9);
            // Module 5 was set to 10 and module 9's row deleted, leaving only Order 10.
            Assert.Equal(new[] { 10 }, (await _service.GetAllByTenantIdAsync(_tenantId)).Select(x => x.Order));
        }

        [Fact]
        public async Task TranslationClassificationsAreFilteredPagedAndUpdated()
        {
            var _service = new TranslationClassificationService(new TranslationClassificationRepository(context), new UnitOfWork(context));
            // A dashless GUID gives a unique prefix, so the Classification filter matches only the
            // two rows inserted here.
            string _name = Guid.NewGuid().ToString("N");
            await _service.InsertTranslationClassification(new TranslationClassificationDTO { Classification = _name + "1", IsActive = true });
            await _service.InsertTranslationClassification(new TranslationClassificationDTO { Classification = _name + "2", IsActive = false });
            var _filter = new FilterTranslationClassificationDTO { Classification = _name };

            Assert.Equal(2, await _service.GetAllNumberOfItemsAsync(_filter));
            // With 2 and 1 as the last arguments exactly one row comes back, expected to be the
            // second, inactive classification.
            var _page = (await _service.GetAllClassifications(_filter, 2, 1)).Single();
            Assert.Equal(_name + "2", _page.Classification);
            Assert.DoesNotContain(await _service.GetAllActiveClassifications(), x => x.Id == _page.Id);

            _page.IsActive = true;
            // The update runs through a different context, so the first service's reads must find
            // it in the database.
            using (var _other = TestDb.NewContext())
            {
                var _otherService = new TranslationClassificationService(new TranslationClassificationRepository(_other), new UnitOfWork(_other));
                await _otherService.UpdateTranslationClassification(_page);
            }

            Assert.True((await _service.GetTranslationClassificationById(_page.Id)).IsActive);
            Assert.Contains(await _service.GetAllActiveClassifications(), x => x.Id == _page.Id);
        }

        [Fact]
        public void TempUserIsStoredWithItsCode()
        {
            var _tenantId = Guid.NewGuid();
            // CreateUser returns the code that UsersTemp.Find uses as key; the other context shows
            // the row was saved.
            var _code = new TempUsersService(new TempUsersRepository(context), new UnitOfWork(context)).CreateUser(_tenantId);
            using (var _other = TestDb.NewContext())
            {
                Assert.Equal(_tenantId, _other.UsersTemp.Find(_code).TenantId);
            }
        }

        [Fact]
        public async Task CRMQueueItemsAreEnqueuedListedAndMarkedDone()
        {
            var _service = new CRMSynchronizeService(new CRMQueueRepository(context), new UnitOfWork(context));
            var _userId = Guid.NewGuid();
            await _service.InsertCRMQueueAsync(new CRMQueueDTO { UserId = _userId, EnqueueDate = DateTime.Now });
            var _item = (await _service.GetAllCRMQueueAsync()).Single(x => x.UserId == _userId);

            // Marking the item done by id removes it from what GetAllCRMQueueAsync returns.
            await _service.updateStateCRMQueueAsync(_item.Id);
            Assert.DoesNotContain(await _service.GetAllCRMQueueAsync(), x => x.UserId == _userId);
        }
    }
}
