using System;
using System.Linq;
using BelleTix;
using BelleTix.Files;
using BelleTix.Utils;
using IBelleTix;
using MongoDB.Driver;
using MongoStandIn;
using SOMSightModels;
using SOMSightModels.Tenant;
using SOMSightRepositories;
using SOMSightRepositories.Common;
using SOMSightRepositories.Utils;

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

                // The MongoDB stand-in on a free port, in place of the server of the setting SOMSightMongo.
                var mongo = new MongoServer();
                mongo.Start();
                var languages = new LanguageMongoService(new LanguageMongoRepository(new MongoUrlBuilder(MongoSettings.ConnectionString) { Server = new MongoServerAddress("127.0.0.1", mongo.Port) }.ToString(), MongoSettings.DatabaseName));
                languages.InsertLanguage(new SOMSightModels.Translator.NS_tblTranslatorLanguageMongoDTO { CodeLanguage = "es" }).Wait();
                Console.WriteLine("Languages in MongoDB: " + string.Join(", ", languages.GetLanguages().Select(x => x.CodeLanguage)));

                var plans = new SOMSightPlanService(new SOMSightPlanRepository(context), new RangePriceByPlanRepository(context), new DevicesByRangeRepository(context), unitOfWork);
                plans.InsertSOMSightPlanAsync(new SOMSightPlanDTO { TenantId = tenantId, PlanName = "Basic", IsDefault = true }).Wait();
                Console.WriteLine("Default plan: " + plans.GetDefaultSOMSightPlanByTenantId(tenantId).PlanName);

                var tenants = new TenantService(new TenantRepository(context), unitOfWork, new FileManagerLocalStorageService(new SAM360Provider(), new ConfigUtility()));
                string subdomain = "example" + tenantId.ToString("N");
                tenants.CreateAsync(new TenantDTO { Name = "Example tenant", TenantSubdomain = subdomain }, Guid.Empty).Wait();
                Console.WriteLine("Tenant by subdomain: " + tenants.GetTenantBySubdomain(subdomain).Name);
            }
        }
    }
}
