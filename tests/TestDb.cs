using System;
using SOMSightRepositories;
using SOMSightRepositories.Common;

namespace SOMSight.Tests
{
    /// <summary>
    /// The test database: dropped and made anew from the model once per run.
    /// </summary>
    public static class TestDb
    {
        private static readonly Lazy<bool> created = new Lazy<bool>(() =>
        {
            using (var context = new SOMSightContext())
            {
                context.Database.EnsureDeleted();
            }

            SOMSightContext.CreateSchema();
            return true;
        });

        public static SOMSightContext NewContext()
        {
            return created.Value ? new SOMSightContext() : null;
        }

        public static UnitOfWork UnitOfWork(SOMSightContext pContext)
        {
            return new UnitOfWork(pContext);
        }
    }
}
