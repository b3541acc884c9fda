/*
 * Generic contract for adding, finding, reading and removing DTOs of type T, singly or in ranges.
 * Single records are fetched by an int id.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace IBelleTix
{
    public interface IBaseService<T> where T : class
    {
        void Add(T entity);
        void AddRange(IEnumerable<T> entities);
        IEnumerable<T> Find(Expression<Func<T, bool>> predicate);
        T Get(int id);
        IEnumerable<T> GetAll();
        void Remove(T entity);
        void RemoveRange(IEnumerable<T> entities);
    }
}
