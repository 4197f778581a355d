namespace SST.ExtensionMethods.Paging
{
    /// <summary>
    /// Takes a row offset directly, unlike the one-based page number of RequestSearchDto.
    /// </summary>
    public class PagingRequestModel<T>
    {
        public T SearchModel { get; set; }

        public int SkipCount { get; set; }

        public int PageSize { get; set; }
    }
}
