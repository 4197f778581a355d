using SST.ExtensionMethods.Paging;

namespace Models.Workflow.AdministrativeRequests.Dto
{
    public class RequestSearchDto : IPagingSearch
    {
        /// <summary>
        /// Page numbers start at one. PagingCriteria skips (PageNumber - 1) * PageSize rows.
        /// </summary>
        public int PageNumber { get; set; }

        public int PageSize { get; set; }

        public string Sort { get; set; }

        public string Filter { get; set; }
    }
}
