using System;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Unity;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Makes the stable error ids shown as "Error Id: …": the same code location gives the same id.
    /// </summary>
    public static class ErrorIdHelper
    {
        /// <summary>
        /// Gets the id of the code that is calling, skipping the frames of the given types.
        /// </summary>
        public static string GenerateErrorId(IUnityContainer container, Type[] typesToSkip)
        {
            var method = new StackTrace().GetFrames()
                .Select(f => f.GetMethod())
                .FirstOrDefault(m => m != null && m.DeclaringType != typeof(ErrorIdHelper) && (typesToSkip == null || !typesToSkip.Contains(m.DeclaringType)));
            return Hash(method == null ? "unknown" : method.DeclaringType + "." + method.Name);
        }

        /// <summary>
        /// Gets the id of the exception: its type and the method that threw it.
        /// </summary>
        public static string ExceptionToErrorId(IUnityContainer container, Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            var site = exception.TargetSite;
            return Hash(exception.GetType().FullName + "@" + (site == null ? string.Empty : site.DeclaringType + "." + site.Name));
        }

        private static string Hash(string location)
        {
            using (var sha = SHA1.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(location));
                return BitConverter.ToString(hash, 0, 4).Replace("-", string.Empty);
            }
        }
    }
}
