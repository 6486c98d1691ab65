using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// A name-to-value store for the properties of a view model. Reading an unset property gives
    /// default(T); storing a value raises <see cref="PropertyChanged"/> only when the value changes.
    /// </summary>
    public class PropertyBag : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// Raised after a property's value changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the value of the property, or default(T) when it was never set.
        /// </summary>
        /// <param name="name">The property name; the calling member's name when omitted.</param>
        public T GetAuto<T>([CallerMemberName] string name = null)
        {
            object value;
            lock (_values)
            {
                if (!_values.TryGetValue(name, out value))
                {
                    return default(T);
                }
            }

            return (T)value;
        }

        /// <summary>
        /// Stores the value of the property and raises <see cref="PropertyChanged"/> when it differs
        /// from the current one.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <param name="name">The property name; the calling member's name when omitted.</param>
        /// <returns>True if the value changed.</returns>
        public bool SetAuto<T>(T value, [CallerMemberName] string name = null)
        {
            lock (_values)
            {
                object current;
                var hadValue = _values.TryGetValue(name, out current);
                if (EqualityComparer<T>.Default.Equals(hadValue ? (T)current : default(T), value))
                {
                    return false;
                }

                _values[name] = value;
            }

            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }

            return true;
        }

        /// <summary>
        /// Stores the value of the property named by the expression, as <see cref="SetAuto{T}"/> does.
        /// </summary>
        public void Set<T>(Expression<Func<T>> property, T value)
        {
            SetAuto(value, ReflectionUtilities.GetPropertyName(property));
        }
    }
}
