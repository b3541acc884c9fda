using System;
using System.Linq;
using BelleTix;
using IBelleTix;
using SOMSightModels;
using SOMSightRepositories;
using SOMSightRepositories.Common;

namespace SOMSight.Example
{
    /// <summary>
    /// The library's example: the caller creates the context, unit of work, repositories and services, then calls them.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            SOMSightContext.CreateSchema();
            using (var context = new SOMSightContext())
            {
                var unitOfWork = new UnitOfWork(context);
                var tenantId = Guid.NewGuid();

                var tempUsers = new TempUsersService(new TempUsersRepository(context), unitOfWork);
                Console.WriteLine("Temporary user: " + tempUsers.CreateUser(tenantId));

                var moduleOrder = new ModuleOrderService(new ModuleOrderRepository(context), unitOfWork);
                var orders = moduleOrder.AddAllModuleOrderByTenantId(new[] { new ModuleDTO { Id = 1 }, new ModuleDTO { Id = 2 } }, tenantId);
                Console.WriteLine("Module order: " + string.Join(", ", orders.Select(x => x.ModuleId + "@" + x.Order)));

                var classifications = new TranslationClassificationService(new TranslationClassificationRepository(context), unitOfWork);
                classifications.InsertTranslationClassification(new TranslationClassificationDTO { Classification = "Menu " + tenantId, IsActive = true }).Wait();
                Console.WriteLine("Active classifications: " + classifications.GetAllActiveClassifications().Result.Count());
            }
        }
    }
}
