using System;
using System.Globalization;
using Unity;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Creates loggers that attribute their records to an owner object.
    /// </summary>
    public static class LogProxy
    {
        /// <summary>
        /// Returns a logger that writes to the container's <see cref="ICommonLog"/>, each record
        /// prefixed with the owner's type name and the id of the thread's current log scope.
        /// </summary>
        public static ICommonLog Create(IUnityContainer container, object owner)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            return new OwnerLog(container, owner == null ? string.Empty : owner.GetType().Name);
        }

        /// <summary>
        /// The logger returned by <see cref="Create"/>. The target is resolved on first use.
        /// </summary>
        private sealed class OwnerLog : ICommonLog
        {
            private readonly IUnityContainer _container;
            private readonly string _ownerName;
            private ICommonLog _target;

            public OwnerLog(IUnityContainer container, string ownerName)
            {
                _container = container;
                _ownerName = ownerName;
            }

            private ICommonLog Target
            {
                get { return _target ?? (_target = _container.Resolve<ICommonLog>()); }
            }

            public void TraceMsg(string format, params object[] args)
            {
                Target.TraceMsg("{0}", Tag(TraceLog.Format(format, args)));
            }

            public void TraceErr(string format, params object[] args)
            {
                Target.TraceErr("{0}", Tag(TraceLog.Format(format, args)));
            }

            public void DebugMsg(string message)
            {
                Target.DebugMsg(Tag(message));
            }

            private string Tag(string message)
            {
                var scope = LogScope.Current;
                return scope == null
                    ? string.Format(CultureInfo.InvariantCulture, "{0}: {1}", _ownerName, message)
                    : string.Format(CultureInfo.InvariantCulture, "{0} [{1}]: {2}", _ownerName, scope.ScopeId, message);
            }
        }
    }
}
