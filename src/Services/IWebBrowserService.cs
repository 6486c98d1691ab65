using System;

namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// Opens addresses in the user's web browser.
    /// </summary>
    public interface IWebBrowserService
    {
        /// <summary>
        /// Opens the address in the default browser.
        /// </summary>
        void Launch(Uri uri);
    }
}
