/*
 * Builds every object by hand and runs one scenario against a single SOMSightContext: temporary
 * user, module order, translation classifications, MongoDB languages, plans, tenant, then a user
 * who registers, confirms the e-mail and signs in. All repositories share the one context, and all
 * services that take a unit of work get the same UnitOfWork instance. A fresh tenant Guid is used
 * for the names, so each run writes new records.
 */
using System;
using System.Linq;
using BelleTix;
using BelleTix.CRM;
using BelleTix.Files;
using BelleTix.Paypal;
using BelleTix.Users;
using BelleTix.Utils;
using IBelleTix;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.DataProtection;
using MongoDB.Driver;
using MongoStandIn;
using SOMSightModels;
using SOMSightModels.Tenant;
using SOMSightModels.Users;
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
        /// <summary>
        /// Runs synchronously: every asynchronous call below is blocked on with Wait or Result
        /// before the next step starts.
        /// </summary>
        public static void Main()
        {
            // Called before the context is constructed.
            SOMSightContext.CreateSchema();
            using (var context = new SOMSightContext())
            {
                // This one instance goes to every service below that takes a unit of work.
                var unitOfWork = new UnitOfWork(context);
                // Sets the tenant of the plan, module orders and temporary user, and makes the
                // classification name, subdomain and e-mail new on each run.
                var tenantId = Guid.NewGuid();

                var tempUsers = new TempUsersService(new TempUsersRepository(context), unitOfWork);
                // Prints the Guid that CreateUser returns.
                Console.WriteLine("Temporary user: " + tempUsers.CreateUser(tenantId));

                var moduleOrder = new ModuleOrderService(new ModuleOrderRepository(context), unitOfWork);
                // Sends two modules, ids 1 and 2, for the new tenant; each returned order is
                // printed as ModuleId@Order.
                var orders = moduleOrder.AddAllModuleOrderByTenantId(new[] { new ModuleDTO { Id = 1 }, new ModuleDTO { Id = 2 } }, tenantId);
                Console.WriteLine("Module order: " + string.Join(", ", orders.Select(x => x.ModuleId + "@" + x.Order)));

                var classifications = new TranslationClassificationService(new TranslationClassificationRepository(context), unitOfWork);
                // Wait blocks until the insert task ends, so the count below is read afterwards.
                classifications.InsertTranslationClassification(new TranslationClassificationDTO { Classification = "Menu " + tenantId, IsActive = true }).Wait();
                Console.WriteLine("Active classifications: " + classifications.GetAllActiveClassifications().Result.Count());

                // The MongoDB stand-in on a free port, in place of the server of the setting SOMSightMongo.
                var mongo = new MongoServer();
                // Started before the URL is built, because its Port goes into that URL.
                mongo.Start();
                var languages = new LanguageMongoService(new LanguageMongoRepository(new MongoUrlBuilder(MongoSettings.ConnectionString) { Server = new MongoServerAddress("127.0.0.1", mongo.Port) }.ToString(), MongoSettings.DatabaseName));
                // Inserts language code "es"; the line below lists every code that GetLanguages
                // returns.
                languages.InsertLanguage(new SOMSightModels.Translator.NS_tblTranslatorLanguageMongoDTO { CodeLanguage = "es" }).Wait();
                Console.WriteLine("Languages in MongoDB: " + string.Join(", ", languages.GetLanguages().Select(x => x.CodeLanguage)));

                var plans = new SOMSightPlanService(new SOMSightPlanRepository(context), new RangePriceByPlanRepository(context), new DevicesByRangeRepository(context), unitOfWork);
                // Adds a default plan named Basic for the tenant and waits, so the lookup below
                // runs after the insert task.
                plans.InsertSOMSightPlanAsync(new SOMSightPlanDTO { TenantId = tenantId, PlanName = "Basic", IsDefault = true }).Wait();
                Console.WriteLine("Default plan: " + plans.GetDefaultSOMSightPlanByTenantId(tenantId).PlanName);

                var tenants = new TenantService(new TenantRepository(context), unitOfWork, new FileManagerLocalStorageService(new SAM360Provider(), new ConfigUtility()));
                // The "N" format is 32 hex digits with no hyphens, so this is "example" followed
                // by 32 characters.
                string subdomain = "example" + tenantId.ToString("N");
                // The tenant is created before the user, because the user's TenantId is looked up
                // by this subdomain.
                tenants.CreateAsync(new TenantDTO { Name = "Example tenant", TenantSubdomain = subdomain }, Guid.Empty).Wait();
                Console.WriteLine("Tenant by subdomain: " + tenants.GetTenantBySubdomain(subdomain).Name);

                // Users on the ASP.NET Identity stand-ins: register, confirm the e-mail, sign in.
                var userManager = new ApplicationUserManager(new UserStore<User, Role, Guid, UserLogin, UserRole, UserClaim>(context), new DpapiDataProtectionProvider("SOMSight"));
                // The same userManager is passed to the sign-in manager and to UserService; the
                // plans service built above is reused here.
                var users = new UserService(userManager, new ApplicationSignInManager(userManager, new AuthenticationManager()), new ApplicationRoleManager(new RoleStore<Role, Guid, UserRole>(context)),
                    new UserRepository(context), new PayPalPlanRepository(context), new IndustryInsightsRepository(context), new PromoCodesRepository(context), unitOfWork,
                    new PayPalSubscriptionsService(), new ErrorLoggerUtility(), new CampaignRepository(context), new DevicesByRangeRepository(context), plans,
                    new RangePriceByPlanRepository(context), new CRMService(new CRMProvider(), new UserRepository(context), new ConfigUtility()),
                    new CountryRepository(context), new StatesRepository(context), new CRMSynchronizeService(new CRMQueueRepository(context), unitOfWork), new ConfigUtility());
                // Unique for each run because it is built from the tenant Guid.
                string email = tenantId.ToString("N") + "@example.com";
                // The false argument is CreateInCRM. The password "Example123" is the one used to
                // sign in below.
                var registered = users.Register(new UserDTO { Email = email, CompanyName = "Example company", TenantId = tenants.GetTenantBySubdomain(subdomain).Id }, "Example123", false).Result;
                // The token is generated for the new UserId and confirmed before sign-in is tried.
                users.ConfirmEmail(registered.UserId, users.GenerateEmailConfirmationTokenAsync(registered.UserId).Result);
                // Prints the CustomSignInStatusEnum that SingInAsync returns.
                Console.WriteLine("Sign-in of the new user: " + users.SingInAsync(email, "Example123", false).Result);
            }
        }
    }
}
