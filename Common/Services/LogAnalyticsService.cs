// Stand-in for the console's analytics server, which cannot be had: each screen view is recorded
// in the log (ICommonLog) instead of being sent.
using Unity;

namespace Obrotro.Console.Common.Services
{
    /// <summary>
    /// The <see cref="IAnalyticsService"/> that <see cref="CommonInitialization"/> registers: it writes each
    /// screen view to the log.
    /// </summary>
    internal sealed class LogAnalyticsService : IAnalyticsService
    {
        private readonly ICommonLog _log;

        public LogAnalyticsService(IUnityContainer container)
        {
            _log = LogProxy.Create(container, this);
        }

        /// <summary>
        /// Records the screen view in the log.
        /// </summary>
        public void ScreenView(string screenName)
        {
            _log.TraceMsg("Screen view: {0}", screenName);
        }
    }
}
