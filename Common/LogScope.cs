using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// A named log scope of the current thread. Records written while it is open carry its
    /// <see cref="ScopeId"/>; disposing it restores the scope that was open before.
    /// </summary>
    public sealed class LogScope : IDisposable
    {
        [ThreadStatic]
        private static LogScope _threadLogScope;

        private readonly LogScope _previous;
        private bool _disposed;

        internal LogScope(string name, Guid scopeId)
        {
            Name = name;
            ScopeId = scopeId;
            _previous = _threadLogScope;
            _threadLogScope = this;
        }

        /// <summary>
        /// Gets the id that records of this scope carry; a clone on another thread has the same id.
        /// </summary>
        public Guid ScopeId { get; private set; }

        /// <summary>
        /// Gets the name of the scope.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the scope open on the current thread, or null.
        /// </summary>
        internal static LogScope Current
        {
            get { return _threadLogScope; }
        }

        /// <summary>
        /// Closes the scope and restores the one that was open before it on this thread.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            if (_threadLogScope == this)
            {
                _threadLogScope = _previous;
            }
        }
    }
}
