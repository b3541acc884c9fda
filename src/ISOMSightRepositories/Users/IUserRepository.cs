/*
 * Declares the user store contract. It covers lookups by user name, by tenant, and across all
 * users with filter-and-page plus a count. It also offers a company grid of assessment users with
 * nullable paging, and updates that set a user's basic or advanced assessment flag.
 * RemoveUserOfSomsight and CleanUser both take a user id and return an int.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SOMSightModels.Users;

namespace ISOMSightRepositories.Users
{
    public interface IUserRepository
    {
        Task<User> GetUsersByUserNameAsync(string pUserName);
        Task<IEnumerable<User>> GetAllUsersByTenantIdAsync(Guid pTenantId);
        Task<IEnumerable<User>> GetAllUsersAsync();
        Task<IEnumerable<User>> GetAllUsersAsync(Expression<Func<User, bool>> pFilter, int pPageNumber, int pPageSize);
        Task<int> GetAllNumberOfItemsAsync(Expression<Func<User, bool>> pFilter);
        IEnumerable<CompanyUserDTO> GetAssessmentUserByCompany(FilterCompanyGridDTO pFilterModel, int? pPage, int? pPageSize);
        void UpdateSam360Information(UserDTO pUser);
        int RemoveUserOfSomsight(Guid pUserId);
        int CleanUser(Guid pUserId);
        Task UpdateHasAssessmentBasicAsync(Guid pUserId);
        Task UpdateHasAssessmentAdvancedAsync(Guid pUserId);
    }
}
