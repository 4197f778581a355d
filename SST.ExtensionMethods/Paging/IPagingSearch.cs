namespace SST.ExtensionMethods.Paging
{
    /// <summary>
    /// What a grid's search supplies for paging: the page (from 1), its size, and the Dynamic
    /// LINQ sort and filter over the grid's rows.
    /// </summary>
    public interface IPagingSearch
    {
        int PageNumber { get; }

        int PageSize { get; }

        string Sort { get; }

        string Filter { get; }
    }
}
