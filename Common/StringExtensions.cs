using System;
using System.Linq;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Extension methods for strings.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Returns the text without any of the characters in <paramref name="characters"/>.
        /// </summary>
        public static string RemoveCharacters(this string text, string characters)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            if (string.IsNullOrEmpty(characters))
            {
                return text;
            }

            return new string(text.Where(c => characters.IndexOf(c) < 0).ToArray());
        }
    }
}
