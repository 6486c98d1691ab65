namespace Obrotro.Console.Common.Services
{
    /// <summary>
    /// A directory location (domain, organizational unit or container) that searches can be limited to.
    /// </summary>
    public class ADDirectoryEntryModel
    {
        /// <summary>
        /// The name shown for the location.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The ADsPath of the location (LDAP://...); null for the entire directory.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// The name of the forest that holds the location.
        /// </summary>
        public string Forest { get; set; }

        /// <summary>
        /// Free for the caller's use.
        /// </summary>
        public object Tag { get; set; }
    }
}
