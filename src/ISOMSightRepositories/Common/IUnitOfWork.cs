/*
 * Commits pending repository changes; both the sync and async forms return an int.
 */
using System.Threading.Tasks;

namespace ISOMSightRepositories.Common
{
    public interface IUnitOfWork
    {
        int Commit();
        Task<int> CommitAsync();
    }
}
