namespace Obrotro.Console.Common.Services
{
    /// <summary>
    /// A directory account (user, group or computer) as found by <see cref="IActiveDirectoryService"/>.
    /// </summary>
    public class ADAccountModel
    {
        /// <summary>
        /// The account's security identifier in its string form (S-1-5-...).
        /// </summary>
        public string Sid { get; set; }

        /// <summary>
        /// The pre-Windows 2000 logon name (sAMAccountName).
        /// </summary>
        public string SamName { get; set; }

        /// <summary>
        /// The DNS host name; set for computers only.
        /// </summary>
        public string DnsName { get; set; }

        /// <summary>
        /// The display name, or the common name where the account has none.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The folder that holds the account, as domain/container/... .
        /// </summary>
        public string Container { get; set; }

        /// <summary>
        /// The user principal name (name@domain); empty for accounts that have none.
        /// </summary>
        public string PrincipalName { get; set; }

        /// <summary>
        /// True for a group, false for any other account, null when not known.
        /// </summary>
        public bool? IsGroup { get; set; }

        /// <summary>
        /// The name to show for a user or group: the display name, else the principal name, else the
        /// logon name, else the SID.
        /// </summary>
        public string GetUserDisplayName()
        {
            if (!string.IsNullOrEmpty(DisplayName))
            {
                return DisplayName;
            }

            if (!string.IsNullOrEmpty(PrincipalName))
            {
                return PrincipalName;
            }

            return string.IsNullOrEmpty(SamName) ? Sid : SamName;
        }
    }
}
