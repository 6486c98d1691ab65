namespace Obrotro.Console.Common.Services
{
    /// <summary>
    /// The kinds of directory account that a search or a picker looks for.
    /// </summary>
    public enum AccountType
    {
        /// <summary>User accounts.</summary>
        User,

        /// <summary>Groups.</summary>
        Group,

        /// <summary>Users and groups together.</summary>
        UserOrGroup,

        /// <summary>Computer accounts.</summary>
        Computer
    }
}
