using System;
using System.Globalization;
using Unity;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Base of objects that carry a container. Their log records go to the container's
    /// <see cref="ICommonLog"/>, tagged with the object's name and the current log scope.
    /// </summary>
    public abstract class CommonObject : IUsesUnityContainer, ICommonLog
    {
        private readonly IUnityContainer _container;
        private ICommonLog _log;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonObject"/> class.
        /// </summary>
        /// <param name="container">The container of the application.</param>
        /// <param name="ownsContainer">Whether this object owns the container. This object never disposes it.</param>
        protected CommonObject(IUnityContainer container, bool ownsContainer)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            _container = container;
        }

        /// <summary>
        /// Gets the container of this object.
        /// </summary>
        public IUnityContainer Container
        {
            get { return _container; }
        }

        private ICommonLog Log
        {
            get { return _log ?? (_log = LogProxy.Create(_container, this)); }
        }

        #region Logging

        /// <summary>
        /// Writes a trace record for this object.
        /// </summary>
        public void TraceMsg(string format, params object[] args)
        {
            Log.TraceMsg(format, args);
        }

        /// <summary>
        /// Writes an error record for this object.
        /// </summary>
        public void TraceErr(string format, params object[] args)
        {
            Log.TraceErr(format, args);
        }

        /// <summary>
        /// Writes a debug record for this object.
        /// </summary>
        public void DebugMsg(string message)
        {
            Log.DebugMsg(message);
        }

        /// <summary>
        /// Writes a performance record (a trace record marked PERF).
        /// </summary>
        protected void TracePerformance(string format, params object[] args)
        {
            Log.TraceMsg("PERF " + TraceLog.Format(format, args));
        }

        /// <summary>
        /// Opens a new log scope on the current thread; dispose the result to close it.
        /// </summary>
        protected LogScope EnterLogScope(string name)
        {
            var scope = new LogScope(name, Guid.NewGuid());
            TraceMsg("Enter scope {0}", name);
            return scope;
        }

        /// <summary>
        /// Re-enters the scope with the given id on the current thread, so that records written on
        /// another thread land under the caller's scope.
        /// </summary>
        protected IDisposable CloneLogScope(Guid scopeId)
        {
            return new LogScope(string.Format(CultureInfo.InvariantCulture, "clone of {0}", scopeId), scopeId);
        }

        /// <summary>
        /// Gets the name under which this object logs: its type name.
        /// </summary>
        protected string GetCommonObjectName()
        {
            return GetType().Name;
        }

        #endregion
    }
}
