using DAL.Workflow.ApplicationContext;

namespace BLL.Workflow
{
    /// <summary>
    /// Base of the request services: the workflow context, and the current user's id and
    /// language, which the caller hands in.
    /// </summary>
    public class WFCommonRequestFunctions
    {
        protected readonly WorkflowContext _context;
        protected readonly int _userId;
        protected readonly string _userLang;

        public WFCommonRequestFunctions(WorkflowContext context, int userId, string userLang)
        {
            _context = context;
            _userId = userId;
            _userLang = userLang;
        }
    }
}
