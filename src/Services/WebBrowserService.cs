using System;
using System.Diagnostics;
using Obrotro.Console.Common;
using Unity;

namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// Opens addresses through the shell, which starts the default browser.
    /// </summary>
    public class WebBrowserService : IWebBrowserService
    {
        private readonly IUnityContainer _container;

        /// <summary>
        /// Creates the service for the container, whose logger records each launch.
        /// </summary>
        public WebBrowserService(IUnityContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Opens the address in the default browser.
        /// </summary>
        public void Launch(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            _container.Resolve<ICommonLog>().TraceMsg("WebBrowserService: launching {0}", uri);
            Process.Start(uri.AbsoluteUri);
        }
    }
}
