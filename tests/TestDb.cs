/*
 * Builds the test database and the services the tests use. The first call to NewContext drops the
 * database and creates the schema once per process, and every later call only opens a new context
 * on it. The factory methods join repositories, a unit of work and the Identity, CRM and PayPal
 * services on the one context passed in, so everything a test stages or saves goes through that
 * context. Nothing here calls SaveChanges, so callers must save what NewUser adds.
 */
using System;
using BelleTix;
using BelleTix.CRM;
using BelleTix.Paypal;
using BelleTix.Users;
using BelleTix.Utils;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.DataProtection;
using SOMSightModels.Tenant;
using SOMSightModels.Users;
using SOMSightRepositories;
using SOMSightRepositories.Common;

namespace SOMSight.Tests
{
    /// <summary>
    /// The test database: dropped and made anew from the model once per run; and the services several tests join as the library does.
    /// </summary>
    public static class TestDb
    {
        /// <summary>
        /// Lazy&lt;bool&gt; with the default thread-safety mode runs this factory once, even when
        /// tests running in parallel ask for a context together. If the factory throws, the
        /// exception is cached and rethrown on every later access to Value.
        /// </summary>
        private static readonly Lazy<bool> created = new Lazy<bool>(() =>
        {
            using (var context = new SOMSightContext())
            {
                // Deleting first means each run starts from an empty database instead of the rows
                // the previous run left behind.
                context.Database.EnsureDeleted();
            }

            SOMSightContext.CreateSchema();
            return true;
        });

        public static SOMSightContext NewContext()
        {
            // Reading Value makes the first caller wait for the drop and create before any context
            // is opened.
            return created.Value ? new SOMSightContext() : null;
        }

        /// <summary>A user of a new tenant, named by a GUID (as after CRM synchronisation), added to the context.</summary>
        public static User NewUser(SOMSightContext pContext, Guid pTenantId, string pCompany)
        {
            var _user = new User { Id = Guid.NewGuid(), UserName = Guid.NewGuid().ToString(), Email = Guid.NewGuid().ToString("N") + "@example.com", CompanyName = pCompany, ContactName = "Ana", TenantId = pTenantId };
            // Tenant and user are only added, not saved. The tenant's Id is the user's TenantId,
            // so both go in with the caller's SaveChanges.
            pContext.AddRange(new NS_TblTenant { Id = pTenantId, Name = "Tenant " + pTenantId }, _user);
            return _user;
        }

        public static SOMSightPlanService Plans(SOMSightContext pContext)
        {
            return new SOMSightPlanService(new SOMSightPlanRepository(pContext), new RangePriceByPlanRepository(pContext), new DevicesByRangeRepository(pContext), new UnitOfWork(pContext));
        }

        public static CRMService Crm(SOMSightContext pContext)
        {
            return new CRMService(new CRMProvider(), new UserRepository(pContext), new ConfigUtility());
        }

        public static ApplicationUserManager UserManager(SOMSightContext pContext)
        {
            return new ApplicationUserManager(new UserStore<User, Role, Guid, UserLogin, UserRole, UserClaim>(pContext), new DpapiDataProtectionProvider("SOMSight"));
        }

        public static UserService Users(SOMSightContext pContext, ApplicationUserManager pUserManager = null, IAuthenticationManager pAuthentication = null)
        {
            var _userManager = pUserManager ?? UserManager(pContext);
            // One unit of work is shared by UserService and the CRM synchronisation service, both
            // over pContext.
            var _unitOfWork = new UnitOfWork(pContext);
            return new UserService(_userManager, new ApplicationSignInManager(_userManager, pAuthentication ?? new AuthenticationManager()), new ApplicationRoleManager(new RoleStore<Role, Guid, UserRole>(pContext)),
                new UserRepository(pContext), new PayPalPlanRepository(pContext), new IndustryInsightsRepository(pContext), new PromoCodesRepository(pContext), _unitOfWork,
                new PayPalSubscriptionsService(), new ErrorLoggerUtility(), new CampaignRepository(pContext), new DevicesByRangeRepository(pContext), Plans(pContext),
                new RangePriceByPlanRepository(pContext), Crm(pContext), new CountryRepository(pContext), new StatesRepository(pContext),
                new CRMSynchronizeService(new CRMQueueRepository(pContext), _unitOfWork), new ConfigUtility());
        }
    }
}
