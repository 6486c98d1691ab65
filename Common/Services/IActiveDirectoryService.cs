using System;
using System.Collections.Generic;

namespace Obrotro.Console.Common.Services
{
    /// <summary>
    /// Searches the directory for accounts and locations.
    /// </summary>
    public interface IActiveDirectoryService
    {
        /// <summary>
        /// Finds the accounts of the given type within <paramref name="location"/> whose names start with
        /// <paramref name="text"/>. Results are handed to <paramref name="batchCallback"/> in batches as
        /// they arrive; an empty batch marks the end. Throws <see cref="OperationCanceledException"/> when
        /// <paramref name="canceller"/> is cancelled.
        /// </summary>
        void SearchAccounts(string text, AccountType accountType, ADDirectoryEntryModel location, Action<IEnumerable<ADAccountModel>> batchCallback, Canceller canceller);

        /// <summary>
        /// Looks up each non-empty name exactly; the result holds one entry per such name, whose account is
        /// null when the name was not found.
        /// </summary>
        IDictionary<string, ADLookupResult> LookupAccounts(AccountType accountType, IEnumerable<string> names);

        /// <summary>
        /// The locations directly below <paramref name="parent"/>; below the entire directory, the
        /// domains of each forest, with <see cref="ADDirectoryEntryModel.Forest"/> set.
        /// </summary>
        /// <param name="parent">The location whose children are wanted.</param>
        /// <param name="includeAccounts">Whether accounts are listed along with the containers.</param>
        IEnumerable<ADDirectoryEntryModel> GetChildItems(ADDirectoryEntryModel parent, bool includeAccounts);
    }
}
