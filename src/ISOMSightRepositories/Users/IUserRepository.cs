using System.Threading.Tasks;
using SOMSightModels.Users;

namespace ISOMSightRepositories.Users
{
    public interface IUserRepository
    {
        Task<User> GetUsersByUserNameAsync(string pUserName);
    }
}
