using System.Windows.Threading;
using Obrotro.Console.Common;
using Unity;

namespace Obrotro.Console.CommonControls.Tests.Core
{
    /// <summary>
    /// The container a program makes at start: the Common library initialized and the UI thread's
    /// dispatcher registered, as view models need.
    /// </summary>
    internal static class TestContainer
    {
        public static IUnityContainer Create()
        {
            var container = new UnityContainer();
            CommonInitialization.Initialize(container);
            container.RegisterInstance(Dispatcher.CurrentDispatcher);
            return container;
        }
    }
}
