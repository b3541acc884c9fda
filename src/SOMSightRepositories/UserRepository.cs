/*
 * User lookups, paged listings, a per-company assessment report and direct changes to user rows,
 * all over the shared SOMSightContext. UpdateSam360Information, RemoveUserOfSomsight and CleanUser
 * call SaveChanges themselves, which also stores any other change pending in that shared context.
 * The two UpdateHasAssessment methods only change the tracked user and leave saving to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ISOMSightRepositories.Users;
using Microsoft.EntityFrameworkCore;
using SOMSightModels;
using SOMSightModels.Users;
using SOMSightRepositories.Common;
using SOMSightRepositories.Utils;

namespace SOMSightRepositories
{
    public class UserRepository : Repository<User>, IUserRepository
    {
        public UserRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        /// <summary>
        /// Untracked users with tenant, country, campaign and industry loaded; the listing methods
        /// use it, while the lookups by name or by tenant load no references.
        /// </summary>
        private IQueryable<User> Users => Set.AsNoTracking().Include(x => x.Tenant).Include(x => x.Country).Include(x => x.Campaign).Include(x => x.IdIndustry);

        public async Task<User> GetUsersByUserNameAsync(string pUserName)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.UserName == pUserName);
        }

        public async Task<IEnumerable<User>> GetAllUsersByTenantIdAsync(Guid pTenantId)
        {
            return await Set.AsNoTracking().Where(x => x.TenantId == pTenantId).OrderBy(x => x.Email).ToListAsync();
        }

        public async Task<IEnumerable<User>> GetAllUsersAsync()
        {
            return await Users.OrderBy(x => x.CreatedOn).ToListAsync();
        }

        public async Task<IEnumerable<User>> GetAllUsersAsync(Expression<Func<User, bool>> pFilter, int pPageNumber, int pPageSize)
        {
            return await Users.Where(pFilter).OrderByDescending(x => x.CreatedOn).Page(pPageNumber, pPageSize).ToListAsync();
        }

        public async Task<int> GetAllNumberOfItemsAsync(Expression<Func<User, bool>> pFilter)
        {
            // Uses the same filter over Set, so it gives the total behind the pages of the
            // filtered listing.
            return await Set.CountAsync(pFilter);
        }

        /// <summary>The tenant's companies (by name and country) with the number of their users who took an assessment, a page of them, then the row of the total.</summary>
        public IEnumerable<CompanyUserDTO> GetAssessmentUserByCompany(FilterCompanyGridDTO pFilterModel, int? pPage, int? pPageSize)
        {
            var _users = Set.Where(x => x.TenantId == pFilterModel.SelectedTenantId && (x.HasAssessmentBasic || x.HasAssessmentAdvanced));
            if (!string.IsNullOrEmpty(pFilterModel.CompanyName))
            {
                // Both sides are uppercased, so the match ignores case.
                _users = _users.Where(x => x.CompanyName.ToUpper().Contains(pFilterModel.CompanyName.ToUpper()));
            }

            // Only the name and country come from the database. Grouping then runs in memory on
            // the anonymous pair, so one company name in two countries gives two rows, and Total
            // counts the users of that pair.
            var _companies = _users.Select(x => new { x.CompanyName, x.Country.CountryName }).ToList().GroupBy(x => x)
                .Select(x => new CompanyUserDTO { CompanyName = x.Key.CompanyName, Country = x.Key.CountryName, Total = x.Count() })
                .OrderBy(x => x.CompanyName).ToList();
            // A page number given without a page size throws InvalidOperationException from
            // pPageSize.Value.
            var _page = pPage.HasValue ? _companies.AsQueryable().Page(pPage.Value, pPageSize.Value).ToList() : _companies.ToList();
            // The appended row has no company name, Country "-1" and the number of companies, not
            // users. For example, 25 companies read at page 2, size 10, give companies 11 to 20
            // and then a row with Total 25.
            _page.Add(new CompanyUserDTO { Country = "-1", Total = _companies.Count });
            return _page;
        }

        public void UpdateSam360Information(UserDTO pUser)
        {
            // An unknown id makes Find return null, and this line then throws.
            Set.Find(pUser.Id).Sam360Information = pUser.Sam360Information;
            Context.SaveChanges();
        }

        /// <summary>Deletes the user with its plans (roles, logins and claims go with it); returns the rows deleted.</summary>
        public int RemoveUserOfSomsight(Guid pUserId)
        {
            Context.UserPlans.RemoveRange(Context.UserPlans.Where(x => x.UserId == pUserId));
            Set.Remove(Set.Find(pUserId));
            return Context.SaveChanges();
        }

        /// <summary>Takes the user back to a fresh registration: no plans, first price, downloaded agents or assessments.</summary>
        public int CleanUser(Guid pUserId)
        {
            var _user = Set.Find(pUserId);
            _user.FirstRangePriceByPlanId = null;
            _user.HasDownloadedSAMLiveAgent = _user.HasDownloadedSAM360Agent = _user.HasAssessmentBasic = _user.HasAssessmentAdvanced = false;
            Context.UserPlans.RemoveRange(Context.UserPlans.Where(x => x.UserId == pUserId));
            // The count is the deleted plan rows plus 1 when any of the user's fields actually
            // changed, so a user who is already clean and has 2 plans gives 2.
            return Context.SaveChanges();
        }

        public async Task UpdateHasAssessmentBasicAsync(Guid pUserId)
        {
            (await Set.FindAsync(pUserId)).HasAssessmentBasic = true;
        }

        public async Task UpdateHasAssessmentAdvancedAsync(Guid pUserId)
        {
            (await Set.FindAsync(pUserId)).HasAssessmentAdvanced = true;
        }
    }
}
