/*
 * Tests the promotional-code service: generating codes, listing and filtering them, lookups,
 * switching status, availability checks that log their reasons, and assigning a code to a user. It
 * also tests the PayPal billing plan service. The constructor seeds two plans for a fresh tenant
 * plus a user, and builds the service over the shared context. The Code helper stores codes
 * straight into that context, so the service sees them at once.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BelleTix;
using BelleTix.Paypal;
using BelleTix.Utils;
using Microsoft.EntityFrameworkCore;
using SOMSightModels;
using SOMSightModels.Payment;
using SOMSightModels.PromoCodes;
using SOMSightModels.Users;
using SOMSightRepositories;
using SOMSightRepositories.Common;
using Xunit;

namespace SOMSight.Tests
{
    public class PromoCodesTests
    {
        private readonly SOMSightContext context = TestDb.NewContext();
        private readonly Guid tenantId = Guid.NewGuid();
        /// <summary>
        /// Basic is saved in its own SaveChanges before Pro. The availability test treats Basic as
        /// the lower plan.
        /// </summary>
        private readonly NS_TblSOMSightPlan basic, pro;
        private readonly User user;
        private readonly PromoCodesService service;

        public PromoCodesTests()
        {
            basic = new NS_TblSOMSightPlan { TenantId = tenantId, PlanName = "Basic" };
            pro = new NS_TblSOMSightPlan { TenantId = tenantId, PlanName = "Pro" };
            user = TestDb.NewUser(context, tenantId, "Acme");
            // A non-null value that the assignment test expects to be cleared once the user takes
            // a promotional code.
            user.FirstRangePriceByPlanId = 7;
            context.Add(basic);
            context.SaveChanges();
            context.Add(pro);
            context.SaveChanges();
            service = new PromoCodesService(new PromoCodesRepository(context), new UnitOfWork(context), new PayPalPlanRepository(context), TestDb.Users(context), new ErrorLoggerUtility(), TestDb.Plans(context));
        }

        /// <summary>
        /// Stores an active 30-day code for the plan. When it is assigned, the code is also marked
        /// activated now, with its end date ten days later.
        /// </summary>
        private NS_TblPromoCodes Code(NS_TblSOMSightPlan pPlan, User pAssignedTo = null)
        {
            var _code = new NS_TblPromoCodes { TenantId = tenantId, Code = Guid.NewGuid().ToString("N"), Plan = pPlan, Status = true, DurationDays = 30, AssignedTo = pAssignedTo };
            if (pAssignedTo != null)
            {
                _code.ActivatedDate = DateTime.UtcNow;
                _code.EndPromoCodeDate = DateTime.UtcNow.AddDays(10);
            }

            context.Add(_code);
            context.SaveChanges();
            return _code;
        }

        [Fact]
        public void CodesAreGeneratedForAPlanOfTheTenantOnly()
        {
            // Generating three codes yields three distinct 10-character codes. All are active,
            // unassigned and created by the given user.
            Assert.True(service.GeneratePromotionalCodes(new PromoCodesDTO { PlanId = pro.Id, Quantity = 3, DurationDays = 30 }, user.Id, tenantId));
            var _codes = context.PromoCodes.Where(x => x.TenantId == tenantId).ToList();
            Assert.Equal(3, _codes.Select(x => x.Code).Distinct().Count(x => x.Length == 10));
            Assert.True(_codes.All(x => x.PlanId == pro.Id && x.Status && x.DurationDays == 30 && x.CreatedById == user.Id && x.AssignedToId == null));

            // A tenant that does not own the plan makes generation return false and set
            // ErrorMesage instead of throwing.
            Assert.False(service.GeneratePromotionalCodes(new PromoCodesDTO { PlanId = pro.Id, Quantity = 1 }, user.Id, Guid.NewGuid()));
            Assert.Equal($"The plan {pro.Id} is not a plan of the tenant", service.ErrorMesage);
        }

        [Fact]
        public async Task CodesAreListedFilteredPagedWithRemainingDaysAndCounted()
        {
            var _assigned = Code(pro, user);
            var _free = Code(basic);
            Code(pro);
            var _filter = new FilterPromoCodesDTO { SelectedTenantId = tenantId };
            Assert.Equal(3, await service.GetAllNumberOfItemsAsync(_filter));
            // Page 1 of size 2 lists the assigned code with 10 remaining days from its end date,
            // then an unassigned code with 0.
            Assert.Equal(new[] { 10, 0 }, (await service.GetAllPromoCodesAsync(_filter, 1, 2)).Select(x => x.RemainingDays));
            // Page 2 of size 1 is the second code inserted, so listing follows insertion order.
            Assert.Equal(_free.Id, (await service.GetAllPromoCodesAsync(_filter, 2, 1)).Single().Id);

            var _today = DateTime.UtcNow;
            // All filters combine here: a partial lower-case company name, the upper-cased email,
            // the plan, and date windows whose start and end are the same instant. The activation
            // and end timestamps still match, so these date filters compare by day.
            Assert.Equal(_assigned.Id, (await service.GetAllPromoCodesAsync(new FilterPromoCodesDTO { SelectedTenantId = tenantId, AssignedTo = "acm", AssignedToMail = user.Email.ToUpper(), PlanId = pro.Id,
                ActivatedDateInit = _today, ActivatedDateEnd = _today, EndPromoDateInit = _today.AddDays(10), EndPromoDateEnd = _today.AddDays(10) }, 1, 5)).Single().Id);
            // The code filter matches case-insensitively and, with AllTenant, searches across
            // every tenant.
            Assert.Equal(1, await service.GetAllNumberOfItemsAsync(new FilterPromoCodesDTO { AllTenant = true, Code = _free.Code.ToUpper() }));
            Assert.Equal(0, await service.GetAllNumberOfItemsAsync(new FilterPromoCodesDTO { SelectedTenantId = tenantId, ActivatedDateInit = _today.AddDays(1) }));

            // Only the synchronous start of the count call runs under es-ES, because the culture
            // is restored before the task is awaited. The date filter must still match the one
            // activated code.
            var _culture = CultureInfo.CurrentCulture;
            Task<int> _count;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("es-ES");
                _count = service.GetAllNumberOfItemsAsync(new FilterPromoCodesDTO { SelectedTenantId = tenantId, ActivatedDateInit = new DateTime(2000, 1, 13) });
            }
            finally
            {
                CultureInfo.CurrentCulture = _culture;
            }
            Assert.Equal(1, await _count);
        }

        [Fact]
        public async Task CodeIsReadByIdAndByCodeOfTheTenant()
        {
            var _code = Code(pro);
            Assert.Equal(_code.Code, (await service.GetPromoCodeByIdAsync(_code.Id)).Code);
            Assert.Equal(_code.Id, (await service.GetPromoCodeByCodeAsync(_code.Code, tenantId)).Id);
            // The same code under another tenant id is not found and gives null.
            Assert.Null(await service.GetPromoCodeByCodeAsync(_code.Code, Guid.NewGuid()));
        }

        [Fact]
        public async Task CodeIsSwitchedOffAndOn()
        {
            var _code = Code(pro);
            // AsNoTracking on the reads below forces a fresh database read instead of returning
            // the tracked entity.
            await service.ChangePromotionalCodeStatusByIdAsync(_code.Id, false, user.Id);
            Assert.False(context.PromoCodes.AsNoTracking().Single(x => x.Id == _code.Id).Status);
            await service.ChangePromotionalCodeStatusByIdAsync(_code.Id, true, user.Id);
            var _stored = context.PromoCodes.AsNoTracking().Single(x => x.Id == _code.Id);
            Assert.Equal(new object[] { true, user.Id }, new object[] { _stored.Status, _stored.UpdatedById });
        }

        [Fact]
        public async Task UnknownAssignedOrLowerPlanCodesAreLoggedAndRefused()
        {
            // Refused cases: an unknown code, a Basic code while the user's plan is Pro, and an
            // already assigned code. A Basic code against the Basic plan is accepted.
            var _basic = new SOMSightPlanDTO { Id = basic.Id };
            string _unknown = Guid.NewGuid().ToString("N"), _lower = Code(basic).Code, _assigned = Code(pro, user).Code;
            Assert.False(await service.CheckPromoCodeAvailabilityAsync(_unknown, _basic, tenantId));
            Assert.False(await service.CheckPromoCodeAvailabilityAsync(_lower, new SOMSightPlanDTO { Id = pro.Id }, tenantId));
            Assert.False(await service.CheckPromoCodeAvailabilityAsync(_assigned, _basic, tenantId));
            Assert.True(await service.CheckPromoCodeAvailabilityAsync(_lower, _basic, tenantId));
            // Each refusal writes its reason to the log file named by the ErrorLogFile setting.
            var _log = File.ReadAllText(ConfigurationManager.AppSettings["ErrorLogFile"]);
            Assert.Contains($"The promotional code {_unknown} was not found", _log);
            Assert.Contains($"The promotional code {_lower} belogns to a plan less than the current user plan", _log);
            Assert.Contains($"The promotional code {_assigned} is already assigned", _log);
        }

        [Fact]
        public async Task AssignedCodeActivatesAUserPlanIsMarkedInUseAndClearsTheDefaultPlan()
        {
            var _code = Code(pro);
            // Assigns a Pro code to a user on Basic, with Guid.Empty as the activating user id.
            Assert.True(await service.AsingPromotionalCodeAsync(_code.Code, Guid.Empty, user.Id, new SOMSightPlanDTO { Id = basic.Id }, tenantId));
            // The assignment creates an active user plan that points at the promotional code and
            // has no PlanId.
            Assert.Equal(SOMSightPlanStatus.Active, context.UserPlans.Single(x => x.UserId == user.Id && x.PromotionalCodeId == _code.Id && x.PlanId == null).Status);
            var _stored = context.PromoCodes.AsNoTracking().Single(x => x.Id == _code.Id);
            // Activation stamps the assignee and activator, and sets the end date DurationDays
            // (30) after activation.
            Assert.Equal(new object[] { user.Id, Guid.Empty, 30 }, new object[] { _stored.AssignedToId, _stored.ActivatedById, (_stored.EndPromoCodeDate - _stored.ActivatedDate).Value.Days });
            Assert.Null(context.Users.AsNoTracking().Single(x => x.Id == user.Id).FirstRangePriceByPlanId);
            // Assigning the same code a second time fails.
            Assert.False(await service.AsingPromotionalCodeAsync(_code.Code, Guid.Empty, user.Id, new SOMSightPlanDTO { Id = basic.Id }, tenantId));
        }

        [Fact]
        public void PayPalPlanIsCreatedOnPayPalAndSavedOrRefusedWithoutId()
        {
            // The price row gives the PayPal plan a RangePriceByPlanId to reference.
            var _price = new NS_TblRangePriceByPlan { SOMSightPlan = pro, PaymentTimeCycle = PaymentTimeCycle.Monthly, Value = "10" };
            context.Add(_price);
            context.SaveChanges();
            var _service = new PayPalPlanService(new PayPalSubscriptionsService(), new PayPalPlanRepository(context), new UnitOfWork(context));
            var _model = new PaypalPlanDTO { Name = "Pro " + tenantId, Description = "Pro monthly", RangePriceByPlanId = _price.Id, PaymentDefinition = new List<PaypalPaymentDefinitionDTO> { new PaypalPaymentDefinitionDTO { Name = "Monthly", Frequency = "MONTH", Amount = "10", Currency = "USD" } } };
            var _plan = _service.CreatePaypalBillingPlan(_model);
            // The id PayPal returns for the payment definition is copied back into the model's
            // definition.
            Assert.Equal(_plan.payment_definitions.Single().id, _model.PaymentDefinition[0].PaypalPaymentDefinitionId);
            var _stored = context.PaypalPlans.AsNoTracking().Single(x => x.PaypalPlanId == _plan.id);
            Assert.Equal(new object[] { _model.Name, _price.Id }, new object[] { _stored.Name, _stored.RangePriceByPlanId });

            // Without payment definitions, creation throws an Exception with that message, and no
            // second row with the name is saved.
            _model.PaymentDefinition.Clear();
            Assert.Equal("Was no possible create a Plan in paypal", Assert.Throws<Exception>(() => _service.CreatePaypalBillingPlan(_model)).Message);
            Assert.Equal(1, context.PaypalPlans.Count(x => x.Name == _model.Name));
        }
    }
}
