/*
 * Orders group headers by an ordinal, case-sensitive comparison of their display names, and treats
 * any header of another type as equal.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Unity;

namespace Obrotro.Console.CommonControls.ListControls
{
    public class StringGroupHeader<T> : GroupHeader<T>
    {
        public StringGroupHeader(
            IUnityContainer container,
            [Localizable(true)] string displayName, Expression<Func<T, object>> property)
            : base(container, displayName, property)
        {
        }

        protected override int CompareToInternal(object value)
        {
            var other = value as StringGroupHeader<T>;
            if (other != null)
            {
                // Ordinal comparison uses raw character codes rather than the culture, so "B"
                // sorts before "a".
                return String.Compare(DisplayName, other.DisplayName, StringComparison.Ordinal);
            }

            return 0;
        }
    }
}
