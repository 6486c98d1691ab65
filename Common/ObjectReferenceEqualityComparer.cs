using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Compares objects by reference, ignoring any Equals override.
    /// </summary>
    public class ObjectReferenceEqualityComparer : IEqualityComparer<object>
    {
        /// <summary>
        /// Gets whether both are the same object.
        /// </summary>
        public new bool Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }

        /// <summary>
        /// Gets the identity hash code of the object.
        /// </summary>
        public int GetHashCode(object obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
