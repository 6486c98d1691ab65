using System.Collections.Generic;
using Obrotro.Console.Common.Services;
using Obrotro.Console.CommonControls.DialogHost;

namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// Modal dialogs that let the user pick directory accounts.
    /// </summary>
    public interface IActiveDirectoryUIService
    {
        /// <summary>
        /// Lets the user pick computers; returns the chosen accounts, or null when the dialog was cancelled.
        /// </summary>
        /// <param name="dialogHost">The host that owns the dialog.</param>
        /// <param name="allowMultiple">Whether more than one account may be chosen.</param>
        IList<ADAccountModel> ShowComputerPicker(IDialogHost dialogHost, bool allowMultiple);

        /// <summary>
        /// Lets the user pick users; returns the chosen accounts, or null when the dialog was cancelled.
        /// </summary>
        /// <param name="dialogHost">The host that owns the dialog.</param>
        /// <param name="allowMultiple">Whether more than one account may be chosen.</param>
        IList<ADAccountModel> ShowUserPicker(IDialogHost dialogHost, bool allowMultiple);

        /// <summary>
        /// Lets the user pick users and groups; returns the chosen accounts, or null when the dialog was cancelled.
        /// </summary>
        /// <param name="dialogHost">The host that owns the dialog.</param>
        /// <param name="allowMultiple">Whether more than one account may be chosen.</param>
        IList<ADAccountModel> ShowUserAndGroupPicker(IDialogHost dialogHost, bool allowMultiple);

        /// <summary>
        /// Lets the user pick groups; returns the chosen accounts, or null when the dialog was cancelled.
        /// </summary>
        /// <param name="dialogHost">The host that owns the dialog.</param>
        /// <param name="allowMultiple">Whether more than one account may be chosen.</param>
        IList<ADAccountModel> ShowGroupPicker(IDialogHost dialogHost, bool allowMultiple);
    }
}
