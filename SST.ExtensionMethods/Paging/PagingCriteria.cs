namespace SST.ExtensionMethods.Paging
{
    public class PagingCriteria<T> where T : IPagingSearch
    {
        public PagingCriteria(T search)
        {
            // Page numbers start at one, so page 2 of size 2 skips 2 rows.
            SkipCount = (search.PageNumber - 1) * search.PageSize;
            PageSize = search.PageSize;
            Sort = search.Sort;
        }

        public int SkipCount { get; }

        public int PageSize { get; }

        public string Sort { get; }
    }
}
