using System;
using Obrotro.Console.Common.Services;
using Unity;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Sets up the Common library in a container: the logger and Common's services.
    /// </summary>
    public static class CommonInitialization
    {
        /// <summary>
        /// Registers <see cref="ICommonLog"/> and Common's services in the container. Call it first, before any
        /// library that logs through the container.
        /// </summary>
        public static void Initialize(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            container.RegisterInstance<ICommonLog>(new TraceLog());
            container.RegisterInstance<IAnalyticsService>(new LogAnalyticsService(container));
            container.RegisterInstance<IActiveDirectoryService>(new ActiveDirectoryService());
            container.RegisterInstance(new InitializedMarker());
        }

        /// <summary>
        /// Throws <see cref="InvalidOperationException"/> unless <see cref="Initialize"/> ran on the container.
        /// </summary>
        public static void VerifyInitialized(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (!container.IsRegistered<InitializedMarker>())
            {
                throw new InvalidOperationException("The Obrotro.Console.Common library has not been initialized");
            }
        }

        /// <summary>
        /// Registered by <see cref="Initialize"/> to record that it ran.
        /// </summary>
        private sealed class InitializedMarker
        {
        }
    }
}
