using System;
using System.Linq;
using System.Windows;
using Obrotro.Console.Common;
using Obrotro.Console.CommonControls.DialogHost;
using Obrotro.Console.CommonControls.Services;
using Unity;

namespace Obrotro.Console.CommonControls.Example
{
    /// <summary>
    /// The library's start, then the user picker and a message that lists the chosen accounts.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Starts the library on the UI thread once the application runs.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var app = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            app.Startup += (s, e) =>
            {
                // The container, and the Common library (logger and services).
                var container = new UnityContainer();
                CommonInitialization.Initialize(container);

                // This library on the UI thread, and its styles in the application's resources.
                CommonControlsInitialization.Initialize(container, app.Dispatcher, "Common Controls Example");
                app.Resources.MergedDictionaries.Add(new CommonControlsResourceDictionary());

                // The user picker, then a message listing the chosen accounts.
                var dialogHost = container.Resolve<IDialogHost>();
                var accounts = container.Resolve<IActiveDirectoryUIService>().ShowUserPicker(dialogHost, true);
                var message = accounts == null
                    ? "The picker was cancelled."
                    : "Chosen accounts:" + Environment.NewLine + string.Join(Environment.NewLine, accounts.Select(a => a.GetUserDisplayName()));
                container.Resolve<IMessageDialog>().ShowMessage(dialogHost, message);
                app.Shutdown();
            };
            app.Run();
        }
    }
}
