using System.Collections.Generic;

namespace SST.ExtensionMethods.Paging
{
    public class PagingResult<T>
    {
        /// <summary>
        /// TotalCount counts every matching row, not just the rows on this page.
        /// </summary>
        public PagingResult(IEnumerable<T> items, int totalCount)
        {
            Items = items;
            TotalCount = totalCount;
        }

        public IEnumerable<T> Items { get; }

        public int TotalCount { get; }
    }
}
