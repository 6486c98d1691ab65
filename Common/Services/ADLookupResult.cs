namespace Obrotro.Console.Common.Services
{
    /// <summary>
    /// The result of looking up one name with <see cref="IActiveDirectoryService.LookupAccounts"/>.
    /// </summary>
    public class ADLookupResult
    {
        /// <summary>
        /// Creates a result; <paramref name="account"/> is null when the name was not found.
        /// </summary>
        public ADLookupResult(ADAccountModel account)
        {
            Account = account;
        }

        /// <summary>
        /// The account found for the name, or null.
        /// </summary>
        public ADAccountModel Account { get; private set; }
    }
}
