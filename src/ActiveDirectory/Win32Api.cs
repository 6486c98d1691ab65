namespace Obrotro.Console.CommonControls.ActiveDirectory
{
    /// <summary>
    /// Windows security API definitions used by the directory classes.
    /// </summary>
    internal static class Win32Api
    {
        /// <summary>
        /// The type of a security identifier, as returned by LookupAccountSid (advapi32).
        /// </summary>
        internal enum SID_NAME_USE
        {
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer
        }
    }
}
