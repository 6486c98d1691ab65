using System;
namespace Obrotro.Console.CommonControls.ActiveDirectory
{
    /// <summary>
    /// Encapsulates a Windows domain account.
    /// </summary>
    internal sealed class Account
    {
        #region Members
        private string _userName;
        private string _domain;
        #endregion

        #region Members
        /// <summary>
        /// Type of account and uses a Windows SID name use value. 
        /// </summary>
        public enum AccountType
        {
            User = 1,
            Group,
            Domain,
            Alias, // eg. Administrators
            WellKnownGroup,
            DeletedAccount,
            Invalid,
            Unknown,
            Computer
        }
        AccountType _accountType;
        #endregion

        #region Constructor
        public Account()
        {
            // An empty string has no backslash, so a default account ends with an empty user name
            // and an empty domain.
            this.Init(string.Empty);
        }

        /// <summary>
        /// The enum values mirror SID_NAME_USE numbering, starting at User = 1, so the cast keeps
        /// the meaning only while both lists stay in the same order.
        /// </summary>
        internal Account(string userName, string domain, Win32Api.SID_NAME_USE sidType)
        {
            _userName = userName;
            _domain = domain;
            this.AcctType = (AccountType)sidType;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Type of account.
        /// </summary>
        public AccountType AcctType
        {
            get { return _accountType; }
            set { _accountType = value; }
        }

        /// <summary>
        /// Returns query-qualified user name.
        /// </summary>
        public string Value
        {
            get
            {
                return this.ToString();
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Returns account name and if available, domain name separated by a backslash.
        /// </summary>
        /// <returns>User name including domain name separated by a backslash. 
        /// If domain is not available, user name only is returned.</returns>
        public override string ToString()
        {
            return string.IsNullOrEmpty(_domain) ? _userName : (_domain + @"\" + _userName);
        }
        #endregion

        #region Utility methods
        /// <summary>
        /// Parses the user name into domain and username parts.
        /// </summary>
        /// <param name="user">User in the format @"DOMAIN\user".</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void Init(string user)
        {
            // Only the first backslash splits, so "A\B\c" gives domain "A" and user name "B\c".
            int i = user.IndexOf(@"\", StringComparison.OrdinalIgnoreCase);
            // With no backslash the whole string is the user name and the domain is set to empty,
            // which makes ToString return the name alone.
            if (i < 0)
            {
                _userName = user;
                _domain = string.Empty;
                return;
            }

            _domain = user.Substring(0, i);
            _userName = user.Substring(i + 1);
        }
        #endregion
    }
}
