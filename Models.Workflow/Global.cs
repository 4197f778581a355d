namespace Models.Workflow
{
    public static class Global
    {
        /// <summary>
        /// The shared account: requests that belong to it show the employee's name, not the
        /// account's user name.
        /// </summary>
        public const int CommonUserId = 1;
    }
}
