/*
 * Declares the generic synchronous repository contract for any reference-type entity: fetch by int
 * id, list all, and add or remove either single entities or ranges.
 */
using System.Collections.Generic;

namespace ISOMSightRepositories
{
    public interface IRepository<TEntity> where TEntity : class
    {
        TEntity Get(int id);
        IEnumerable<TEntity> GetAll();
        void Add(TEntity entity);
        void AddRange(IEnumerable<TEntity> entities);
        void Remove(TEntity entity);
        void RemoveRange(IEnumerable<TEntity> entities);
    }
}
