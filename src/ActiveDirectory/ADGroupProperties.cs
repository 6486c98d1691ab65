using System;

namespace Obrotro.Console.CommonControls.ActiveDirectory
{
    /// <summary>
    /// Encapsulates the ADS_GROUP_TYPE_ENUM flags from the Active Directory.
    /// </summary>
    public sealed class ADGroupProperties
    {
        /// <summary>
        /// Flags from Active Directory.
        /// </summary>
        [Flags]
        private enum ActiveDirectoryFlags : uint
        {
            ADS_GROUP_TYPE_SYSTEM_GROUP = 1,
            ADS_GROUP_TYPE_GLOBAL_GROUP = 2,
            ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP = 4,
            /// <summary>
            /// This shares the value 4 with the domain-local flag, so the two names are the same
            /// bit and cannot be told apart.
            /// </summary>
            ADS_GROUP_TYPE_LOCAL_GROUP = 4,
            ADS_GROUP_TYPE_UNIVERSAL_GROUP = 8,
            ADS_GROUP_TYPE_APP_BASIC_GROUP = 16,
            ADS_GROUP_TYPE_APP_QUERY_GROUP = 32,
            /// <summary>
            /// The security bit is the top bit of a 32-bit value, which is why the enum is backed
            /// by uint rather than int.
            /// </summary>
            ADS_GROUP_TYPE_SECURITY_ENABLED = 0x80000000
        }

        private ActiveDirectoryFlags _flags;

        internal ADGroupProperties()
        {
        }

        /// <summary>
        /// The group has been predefined and is a local system group.
        /// </summary>
        public bool IsSystemGroup
        {
            get { return this.IsFlagSet(ActiveDirectoryFlags.ADS_GROUP_TYPE_SYSTEM_GROUP); }
        }

        /// <summary>
        /// The group global account group.
        /// </summary>
        public bool IsGlobalGroup
        {
            get { return this.IsFlagSet(ActiveDirectoryFlags.ADS_GROUP_TYPE_GLOBAL_GROUP); }
        }

        /// <summary>
        /// The group account is a local distribution group.
        /// </summary>
        public bool IsDomainLocalGroup
        {
            get { return this.IsFlagSet(ActiveDirectoryFlags.ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP); }
        }

        /// <summary>
        /// The group is a local resource group.
        /// </summary>
        public bool IsLocalGroup
        {
            // This reads the same bit as IsDomainLocalGroup, so both properties always return the
            // same value.
            get { return this.IsFlagSet(ActiveDirectoryFlags.ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP); }
        }

        /// <summary>
        /// The group account is a universal group account.
        /// </summary>
        public bool IsUniversalGroup
        {
            get { return this.IsFlagSet(ActiveDirectoryFlags.ADS_GROUP_TYPE_UNIVERSAL_GROUP); }
        }

        /// <summary>
        /// The group account is native app basic group.
        /// </summary>
        public bool IsAppBasicGroup
        {
            get { return this.IsFlagSet(ActiveDirectoryFlags.ADS_GROUP_TYPE_APP_BASIC_GROUP); }
        }

        /// <summary>
        /// The group account is native app query group.
        /// </summary>
        public bool IsAppQueryGroup
        {
            get { return this.IsFlagSet(ActiveDirectoryFlags.ADS_GROUP_TYPE_APP_QUERY_GROUP); }
        }

        /// <summary>
        /// Group is security enabled.
        /// </summary>
        public bool IsSecurityEnabledGroup
        {
            get { return this.IsFlagSet(ActiveDirectoryFlags.ADS_GROUP_TYPE_SECURITY_ENABLED); }
        }

        internal void SetFlags(int flags)
        {
            // The directory hands the group type over as a signed int; casting through uint keeps
            // the top bit, so a negative value such as -2147483646 becomes 0x80000002, a
            // security-enabled global group.
            _flags = (ActiveDirectoryFlags)(uint)flags;
        }

        private bool IsFlagSet(ActiveDirectoryFlags flag)
        {
            // The test needs every bit of the given flag; each flag here is a single bit, so this
            // equals a plain nonzero test.
            return (_flags & flag) == flag;
        }
    }
}
