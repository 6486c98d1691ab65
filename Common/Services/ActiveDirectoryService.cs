// No directory server can be had on the build machines: this service is checked by the build and by
// reading. On a computer joined to a domain it searches the real directory.
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Security.Principal;
using System.Text.RegularExpressions;

namespace Obrotro.Console.Common.Services
{
    /// <summary>
    /// <see cref="IActiveDirectoryService"/> over System.DirectoryServices. Searches of the entire
    /// directory go to the global catalog of the current forest.
    /// </summary>
    public class ActiveDirectoryService : IActiveDirectoryService
    {
        #region Constants

        /// <summary>
        /// Sets both the number of accounts handed to the callback at a time and the searcher's
        /// PageSize, so a search of 120 accounts gives batches of 50, 50 and 20.
        /// </summary>
        private const int BatchSize = 50;

        /// <summary>
        /// Matches domains, organizational units, containers and builtin domains; GetChildItems
        /// uses it alone or ORs it with the account filters.
        /// </summary>
        private const string ContainerFilter = "(|(objectClass=domainDNS)(objectClass=organizationalUnit)(objectClass=container)(objectClass=builtinDomain))";

        /// <summary>
        /// Only these attributes are loaded for each result, so an attribute read in ToAccount or
        /// GetChildItems must be listed here or First returns null for it.
        /// </summary>
        private static readonly string[] AccountProperties = { "objectSid", "sAMAccountName", "dNSHostName", "displayName", "cn", "name", "userPrincipalName", "objectClass", "distinguishedName" };

        #endregion

        #region IActiveDirectoryService Members

        /// <inheritdoc />
        public void SearchAccounts(string text, AccountType accountType, ADDirectoryEntryModel location, Action<IEnumerable<ADAccountModel>> batchCallback, Canceller canceller)
        {
            // The text is escaped but the appended "*" is not, which makes this a prefix match:
            // "a(b" becomes "a\28b*"; null text becomes "*" and matches every account of the type.
            using (var searcher = CreateSearcher(location, NameFilter(accountType, Escape(text) + "*"), SearchScope.Subtree))
            using (var results = searcher.FindAll())
            {
                var batch = new List<ADAccountModel>();
                foreach (SearchResult result in results)
                {
                    // Checked before each result; the exception leaves both using blocks, batches
                    // already delivered stay delivered and no end marker is sent.
                    ThrowIfCanceled(canceller);
                    batch.Add(ToAccount(result));
                    if (batch.Count == BatchSize)
                    {
                        // A new list follows each handover instead of Clear, so a callback that
                        // keeps the list it was given is not emptied by later results.
                        batchCallback(batch);
                        batch = new List<ADAccountModel>();
                    }
                }

                // Catches a cancel that came after the last result, before the final partial batch
                // goes out.
                ThrowIfCanceled(canceller);
                if (batch.Count > 0)
                {
                    batchCallback(batch);
                }
            }

            // Sent after the searcher is disposed and even when nothing matched, in which case it
            // is the only batch.
            batchCallback(new ADAccountModel[0]);
        }

        /// <inheritdoc />
        public IDictionary<string, ADLookupResult> LookupAccounts(AccountType accountType, IEnumerable<string> names)
        {
            // Keys use the default case-sensitive comparer, so "Ann" and "ann" get separate
            // entries; a repeated name is searched again and overwrites its entry.
            var lookups = new Dictionary<string, ADLookupResult>();
            // An empty name matches nothing; an LDAP filter cannot hold an empty value.
            foreach (var name in names.Where(n => !string.IsNullOrEmpty(n)))
            {
                // No wildcard is added, so the name must equal one of the four name attributes;
                // FindOne keeps only the first match.
                using (var searcher = CreateSearcher(null, NameFilter(accountType, Escape(name)), SearchScope.Subtree))
                {
                    var result = searcher.FindOne();
                    lookups[name] = new ADLookupResult(result == null ? null : ToAccount(result));
                }
            }

            return lookups;
        }

        /// <inheritdoc />
        public IEnumerable<ADDirectoryEntryModel> GetChildItems(ADDirectoryEntryModel parent, bool includeAccounts)
        {
            if (parent.Path == null)
            {
                return GetDomains();
            }

            // With accounts, containers, users, groups and computers are all listed in one search.
            var filter = includeAccounts ? "(|" + ContainerFilter + TypeFilter(AccountType.UserOrGroup) + TypeFilter(AccountType.Computer) + ")" : ContainerFilter;
            var children = new List<ADDirectoryEntryModel>();
            using (var searcher = CreateSearcher(parent, filter, SearchScope.OneLevel))
            using (var results = searcher.FindAll())
            {
                foreach (SearchResult result in results)
                {
                    // The forest is copied from the parent, so every descendant keeps the forest
                    // that GetDomains gave its domain.
                    children.Add(new ADDirectoryEntryModel { Name = (string)First(result, "name"), Path = result.Path, Forest = parent.Forest });
                }
            }

            return children;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The domains of the current forest and of each forest that trusts it.
        /// </summary>
        private static IEnumerable<ADDirectoryEntryModel> GetDomains()
        {
            var current = Forest.GetCurrentForest();
            var forests = new List<Forest> { current };
            // Each trust's target forest is added, so its domains are listed along with those of
            // the current forest.
            foreach (ForestTrustRelationshipInformation trust in current.GetAllTrustRelationships())
            {
                forests.Add(Forest.GetForest(new DirectoryContext(DirectoryContextType.Forest, trust.TargetName)));
            }

            return forests
                .SelectMany(f => f.Domains.Cast<Domain>().Select(d => new ADDirectoryEntryModel { Name = d.Name, Path = "LDAP://" + d.Name, Forest = f.Name }))
                .ToList();
        }

        private static DirectorySearcher CreateSearcher(ADDirectoryEntryModel location, string filter, SearchScope scope)
        {
            string path;
            if (location == null || location.Path == null)
            {
                using (var forest = Forest.GetCurrentForest())
                {
                    path = "GC://" + forest.Name;
                }
            }
            else
            {
                path = location.Path;
            }

            // A nonzero PageSize turns on paged searching, so the server returns results in pages
            // of 50.
            var searcher = new DirectorySearcher(new DirectoryEntry(path), filter, AccountProperties, scope) { PageSize = BatchSize };
            // Makes disposing the searcher also dispose the DirectoryEntry it was built on, so
            // callers' using blocks release both.
            searcher.Disposed += (s, e) => searcher.SearchRoot.Dispose();
            return searcher;
        }

        private static string NameFilter(AccountType accountType, string value)
        {
            // The value must already be escaped; for User and "ann*" the filter ANDs the user
            // filter with cn, displayName, sAMAccountName or userPrincipalName equal to "ann*".
            return string.Format("(&{0}(|(cn={1})(displayName={1})(sAMAccountName={1})(userPrincipalName={1})))", TypeFilter(accountType), value);
        }

        private static string TypeFilter(AccountType accountType)
        {
            switch (accountType)
            {
                case AccountType.User:
                    // objectCategory=person is needed because computer accounts also have
                    // objectClass user.
                    return "(&(objectCategory=person)(objectClass=user))";

                case AccountType.Group:
                    return "(objectClass=group)";

                case AccountType.Computer:
                    return "(objectClass=computer)";

                // UserOrGroup comes here, as would any value outside the enum.
                default:
                    return "(|(&(objectCategory=person)(objectClass=user))(objectClass=group))";
            }
        }

        /// <summary>
        /// Escapes the characters that have a meaning in an LDAP filter (RFC 4515).
        /// </summary>
        private static string Escape(string value)
        {
            // Each backslash, asterisk, parenthesis or NUL becomes a backslash and its two hex
            // digits, so "*" becomes "\2a".
            return Regex.Replace(value ?? string.Empty, @"[\\*()\0]", m => "\\" + ((int)m.Value[0]).ToString("x2"));
        }

        private static void ThrowIfCanceled(Canceller canceller)
        {
            if (canceller.Canceled)
            {
                throw new OperationCanceledException();
            }
        }

        private static ADAccountModel ToAccount(SearchResult result)
        {
            // The binary SID is converted to its S-1-5-... string; an account without one gets a
            // null Sid, and IsGroup is always true or false here, never null.
            var sid = First(result, "objectSid") as byte[];
            return new ADAccountModel
            {
                Sid = sid == null ? null : new SecurityIdentifier(sid, 0).Value,
                SamName = (string)First(result, "sAMAccountName"),
                DnsName = (string)First(result, "dNSHostName"),
                DisplayName = (string)(First(result, "displayName") ?? First(result, "cn")),
                PrincipalName = (string)First(result, "userPrincipalName"),
                Container = ToFolder((string)First(result, "distinguishedName")),
                IsGroup = result.Properties["objectClass"].OfType<string>().Contains("group", StringComparer.OrdinalIgnoreCase)
            };
        }

        private static object First(SearchResult result, string name)
        {
            // A missing attribute gives null; a multi-valued attribute gives only its first value.
            var values = result.Properties[name];
            return values.Count > 0 ? values[0] : null;
        }

        /// <summary>
        /// The folder of a distinguished name as domain/container: "CN=Ann,OU=Sales,DC=example,DC=com"
        /// gives "example.com/Sales".
        /// </summary>
        private static string ToFolder(string distinguishedName)
        {
            if (distinguishedName == null)
            {
                return string.Empty;
            }

            // Splits at commas not preceded by a backslash and drops the first part, the object
            // itself: "CN=Ann,OU=Sales,DC=example,DC=com" leaves OU=Sales, DC=example and DC=com,
            // each split at its first "=".
            var parts = Regex.Split(distinguishedName, @"(?<!\\),").Skip(1).Select(p => p.Split(new[] { '=' }, 2)).ToList();
            // The DC values joined by dots give "example.com".
            var domain = string.Join(".", parts.Where(p => p[0].Equals("DC", StringComparison.OrdinalIgnoreCase)).Select(p => p[1]));
            // Other parts lose their backslashes and are reversed so the outermost comes first:
            // "OU=A,OU=B" gives "B/A".
            var folders = parts.Where(p => !p[0].Equals("DC", StringComparison.OrdinalIgnoreCase)).Select(p => p[1].Replace("\\", string.Empty)).Reverse();
            return string.Join("/", new[] { domain }.Concat(folders));
        }

        #endregion
    }
}
