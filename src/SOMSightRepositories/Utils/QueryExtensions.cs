using System.Linq;

namespace SOMSightRepositories.Utils
{
    public static class QueryExtensions
    {
        /// <summary>
        /// Returns the page (numbered from 1) of the query.
        /// </summary>
        public static IQueryable<T> Page<T>(this IQueryable<T> pQuery, int pPageNumber, int pPageSize)
        {
            return pQuery.Skip((pPageNumber - 1) * pPageSize).Take(pPageSize);
        }
    }
}
