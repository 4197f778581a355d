namespace Models.Workflow.AdministrativeRequests
{
    public class Employee
    {
        public int EmployeeId { get; set; }

        /// <summary>
        /// Null for an employee without a login, like Ali Rezaei in the tests.
        /// </summary>
        public int? UserId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }
    }
}
