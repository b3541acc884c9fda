/*
 * Provides a generic Entity Framework Core repository over one entity type, where every member
 * goes through Set, which fetches the DbSet from the shared context on each access. Add, Remove
 * and their range forms only stage changes, because nothing here saves the context.
 */
using System.Collections.Generic;
using System.Linq;
using ISOMSightRepositories;
using Microsoft.EntityFrameworkCore;

namespace SOMSightRepositories.Common
{
    public class Repository<TEntity> : IRepository<TEntity> where TEntity : class
    {
        protected readonly SOMSightContext Context;

        public Repository(SOMSightContext pContext)
        {
            Context = pContext;
        }

        protected DbSet<TEntity> Set => Context.Set<TEntity>();

        public TEntity Get(int id)
        {
            return Set.Find(id);
        }

        public IEnumerable<TEntity> GetAll()
        {
            return Set.ToList();
        }

        public void Add(TEntity entity)
        {
            Set.Add(entity);
        }

        public virtual void AddRange(IEnumerable<TEntity> entities)
        {
            Set.AddRange(entities);
        }

        public void Remove(TEntity entity)
        {
            Set.Remove(entity);
        }

        public void RemoveRange(IEnumerable<TEntity> entities)
        {
            Set.RemoveRange(entities);
        }

        /// <summary>
        /// Copies the values of a detached entity onto the stored one with the same key.
        /// </summary>
        protected void UpdateValues(TEntity pEntity, params object[] pKey)
        {
            // Find takes the key values in order, so a composite key passes each part through
            // params; SetValues then copies the matching property values onto the tracked entity
            // and marks changed ones Modified. An unknown key makes Find return null, and Entry
            // then throws.
            Context.Entry(Set.Find(pKey)).CurrentValues.SetValues(pEntity);
        }
    }
}
