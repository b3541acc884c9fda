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
    }
}
