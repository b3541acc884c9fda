using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOMSightModels.Users;

namespace ISOMSightRepositories.Users
{
    public interface IUserRepository
    {
        Task<User> GetUsersByUserNameAsync(string pUserName);
        Task<IEnumerable<User>> GetAllUsersByTenantIdAsync(Guid pTenantId);
    }
}
