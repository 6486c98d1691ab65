using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Extension methods for delegates.
    /// </summary>
    public static class DelegateExtensions
    {
        /// <summary>
        /// Gets a readable "Type.Method" name of the delegate's method, for log scope names.
        /// </summary>
        public static string GetDisplayName(this Delegate action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            var method = action.Method;
            var type = method.DeclaringType;
            // A lambda lives in a compiler-generated class ("<>c…") nested in the type that wrote it.
            while (type != null && type.Name.StartsWith("<", StringComparison.Ordinal) && type.DeclaringType != null)
            {
                type = type.DeclaringType;
            }

            return type == null ? method.Name : type.Name + "." + method.Name;
        }
    }
}
