using System;
using System.Collections.Generic;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Sets a named flag on the current thread until it is disposed. Flags nest: a flag set twice
    /// stays set until both are disposed.
    /// </summary>
    public sealed class ThreadFlag : IDisposable
    {
        [ThreadStatic]
        private static Dictionary<string, int> _flags;

        private readonly string _name;
        private bool _disposed;

        /// <summary>
        /// Sets the named flag on the current thread.
        /// </summary>
        public ThreadFlag(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            _name = name;
            int count;
            Flags.TryGetValue(name, out count);
            Flags[name] = count + 1;
        }

        private static Dictionary<string, int> Flags
        {
            get { return _flags ?? (_flags = new Dictionary<string, int>()); }
        }

        /// <summary>
        /// Gets whether the named flag is set on the current thread.
        /// </summary>
        public static bool IsSet(string name)
        {
            int count;
            return Flags.TryGetValue(name, out count) && count > 0;
        }

        /// <summary>
        /// Clears this setting of the flag.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            if (--Flags[_name] == 0)
            {
                Flags.Remove(_name);
            }
        }
    }
}
