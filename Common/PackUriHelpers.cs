using System;
using System.Globalization;
using System.Linq;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Builds parts of pack URIs.
    /// </summary>
    public static class PackUriHelpers
    {
        /// <summary>
        /// Gets the assembly part of a "pack://application:,,,X;Component/..." URI for the type's assembly:
        /// "/ShortName;vVersion", followed by ";PublicKeyToken" when the assembly is signed.
        /// </summary>
        public static string GetPackUriDllReference(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            var name = type.Assembly.GetName();
            var result = string.Format(CultureInfo.InvariantCulture, "/{0};v{1}", name.Name, name.Version);
            var token = name.GetPublicKeyToken();
            if (token != null && token.Length > 0)
            {
                result += ";" + string.Concat(token.Select(b => b.ToString("x2", CultureInfo.InvariantCulture)));
            }

            return result;
        }
    }
}
