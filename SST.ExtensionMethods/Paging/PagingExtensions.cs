using System;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace SST.ExtensionMethods.Paging
{
    public static class PagingExtensions
    {
        /// <summary>
        /// Projects the rows with the selector inside the query, filters the projected rows by
        /// the search's Filter, counts them, orders them by Sort and returns the requested page.
        /// </summary>
        public static async Task<PagingResult<TResult>> GetPaginationOutPutAsync<T, TResult, TSearch>(
            this IQueryable<T> query, PagingCriteria<TSearch> pagingCriteria,
            Expression<Func<T, TResult>> selector, TSearch search) where TSearch : IPagingSearch
        {
            var rows = query.Select(selector);
            if (!string.IsNullOrWhiteSpace(search.Filter))
            {
                rows = rows.Where(search.Filter);
            }

            var totalCount = await rows.CountAsync();
            if (!string.IsNullOrWhiteSpace(pagingCriteria.Sort))
            {
                rows = rows.OrderBy(pagingCriteria.Sort);
            }

            var items = await rows.Skip(pagingCriteria.SkipCount).Take(pagingCriteria.PageSize).ToListAsync();
            return new PagingResult<TResult>(items, totalCount);
        }
    }
}
