/*
 * Commits all pending changes staged in the injected SOMSightContext in one call, sync or async,
 * and returns the number of entries written, so repositories that only stage work are saved
 * together.
 */
using System.Threading.Tasks;
using ISOMSightRepositories.Common;

namespace SOMSightRepositories.Common
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly SOMSightContext context;

        public UnitOfWork(SOMSightContext pContext)
        {
            context = pContext;
        }

        public int Commit()
        {
            return context.SaveChanges();
        }

        public Task<int> CommitAsync()
        {
            return context.SaveChangesAsync();
        }
    }
}
