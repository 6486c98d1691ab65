using System;
using System.Linq.Expressions;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Gets member names from lambda expressions.
    /// </summary>
    public static class ReflectionUtilities
    {
        /// <summary>
        /// Gets the name of the property that the expression reads, e.g. "IsEnabled" for () =&gt; IsEnabled.
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            return GetMember(property).Member.Name;
        }

        /// <summary>
        /// Gets the name of the property that the expression reads from its parameter, e.g. "Name" for x =&gt; x.Name.
        /// </summary>
        public static string GetPropertyName<TObject, TProperty>(Expression<Func<TObject, TProperty>> property)
        {
            return GetMember(property).Member.Name;
        }

        /// <summary>
        /// Gets the dotted path of properties below the root object, e.g. "ColumnManager.GroupedColumns"
        /// for () =&gt; ColumnManager.GroupedColumns.
        /// </summary>
        public static string GetQualifiedPropertyName<T>(Expression<Func<T>> property)
        {
            var member = GetMember(property);
            var name = member.Member.Name;
            for (var parent = member.Expression as MemberExpression; parent != null; parent = parent.Expression as MemberExpression)
            {
                name = parent.Member.Name + "." + name;
            }

            return name;
        }

        private static MemberExpression GetMember(LambdaExpression property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            var body = property.Body;
            var unary = body as UnaryExpression;
            if (unary != null && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
            {
                body = unary.Operand;
            }

            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression must read a property: " + property, nameof(property));
            }

            return member;
        }
    }
}
