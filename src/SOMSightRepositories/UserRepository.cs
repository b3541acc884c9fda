using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ISOMSightRepositories.Users;
using Microsoft.EntityFrameworkCore;
using SOMSightModels.Users;
using SOMSightRepositories.Common;

namespace SOMSightRepositories
{
    public class UserRepository : Repository<User>, IUserRepository
    {
        public UserRepository(SOMSightContext pContext) : base(pContext)
        {
        }

        public async Task<User> GetUsersByUserNameAsync(string pUserName)
        {
            return await Set.AsNoTracking().FirstOrDefaultAsync(x => x.UserName == pUserName);
        }

        public async Task<IEnumerable<User>> GetAllUsersByTenantIdAsync(Guid pTenantId)
        {
            return await Set.AsNoTracking().Where(x => x.TenantId == pTenantId).OrderBy(x => x.Email).ToListAsync();
        }
    }
}
