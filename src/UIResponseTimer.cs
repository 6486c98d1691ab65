using System;
using System.Diagnostics;
using System.Globalization;
using Obrotro.Console.Common;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Useful class used to determine our response times in the UI.
    /// </summary>
    public sealed class UIResponseTimer : IDisposable
    {
        /// <summary>
        /// The maximum UI delay
        /// </summary>
        private const long MaxUiDelay = 500;
        private readonly long _maxDelay;
        private readonly Stopwatch _timer;
        private readonly ICommonLog _logger;
        private readonly string _uiName;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIResponseTimer"/> class.
        /// </summary>
        /// <param name="uiName">Name of the UI.</param>
        public UIResponseTimer(string uiName)
            : this(null, uiName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UIResponseTimer"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="uiName">Name of the UI.</param>
        public UIResponseTimer(ICommonLog logger, string uiName)
        {
            _timer = new Stopwatch();
            // Timing starts at construction, so the measured span runs from here until Dispose.
            // This suits a using block around the UI operation.
            _timer.Start();
            _maxDelay = MaxUiDelay;
            _logger = logger;
            _uiName = uiName;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            _timer.Stop();
            var elapsedTime = _timer.ElapsedMilliseconds;
            // The comparison is strictly greater than. An operation taking exactly 500 ms is not
            // reported, but one taking 501 ms is.
            if (elapsedTime > _maxDelay)
            {
                var message = string.Format(CultureInfo.InvariantCulture, "UI Operation '{0}' took longer than {1}ms ({2}ms)", _uiName, _maxDelay, elapsedTime);
                // With the single-argument constructor the logger is null, so the message is built
                // but never written.
                if (_logger != null)
                {
                    _logger.DebugMsg(message);
                }
            }
        }
    }
}
