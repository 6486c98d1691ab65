/*
 * A generic base for group header view models that carries a display name and a property name
 * taken from a lambda over T, and tracks an expanded flag whose changes raise ExpandedChanged.
 * Equality and hashing depend only on the concrete type, DisplayName and PropertyName, while
 * ordering is left to the derived class through CompareToInternal.
 */
namespace Obrotro.Console.CommonControls.ListControls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq.Expressions;
    using Common;
    using Unity;

    public abstract class GroupHeader<T> : ViewModelBase, IGroupHeader, IComparable
    {
        protected GroupHeader(
            IUnityContainer container,
            [Localizable(true)]
            string displayName,
            Expression<Func<T, object>> property)
            : base(container)
        {
            this.DisplayName = displayName;
            // The expression is only used to derive the property name here and is not kept.
            this.PropertyName = ReflectionUtilities.GetPropertyName(property);
        }

        public event EventHandler ExpandedChanged;

        [Localizable(true)]
        public string DisplayName { get; private set; }

        [Localizable(false)]
        public string PropertyName { get; private set; }

        public bool IsExpanded
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set
            {
                // ExpandedChanged is raised only when SetAuto returns true.
                if (PropertyBag.SetAuto(value))
                {
                    this.FireEvent(ExpandedChanged);
                }
            }
        }

        public bool Equals(GroupHeader<T> other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Headers of different subclasses never compare equal, even with the same name and
            // property, which keeps Equals symmetric across derived types.
            if (other.GetType() != GetType())
            {
                return false;
            }

            // IsExpanded plays no part in equality, so collapsing or expanding a header does not
            // change its identity.
            return other.DisplayName.Equals(DisplayName) && other.PropertyName.Equals(PropertyName);
        }

        #region Comparable

        public int CompareTo(object obj)
        {
            return CompareToInternal(obj);
        }

        protected abstract int CompareToInternal(object value);

        #endregion

        #region Overriden object members
        public override bool Equals(object obj)
        {
            return Equals(obj as GroupHeader<T>);
        }

        /// <summary>
        /// The hash uses the same two fields that Equals compares, so equal headers hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return DisplayName.GetHashCode() * 37 +
                    PropertyName.GetHashCode();
        }

        public static bool operator ==(GroupHeader<T> left, GroupHeader<T> right)
        {
            // The two-argument Equals is object.Equals, which returns true for two nulls and false
            // for one null before calling the Equals override.
            return Equals(left, right);
        }

        public static bool operator !=(GroupHeader<T> left, GroupHeader<T> right)
        {
            return !Equals(left, right);
        }

        public static bool operator >(GroupHeader<T> left, GroupHeader<T> right)
        {
            // The relational operators call CompareTo on the left operand, so a null left operand
            // throws.
            return left.CompareTo(right) > 0;
        }

        public static bool operator <(GroupHeader<T> left, GroupHeader<T> right)
        {
            return left.CompareTo(right) < 0;
        }

        public static bool operator >=(GroupHeader<T> left, GroupHeader<T> right)
        {
            return left.CompareTo(right) >= 0;
        }

        public static bool operator <=(GroupHeader<T> left, GroupHeader<T> right)
        {
            return left.CompareTo(right) <= 0;
        }

        public override string ToString()
        {
            // For example, a subclass SizeHeader over Item with display name Size prints
            // SizeHeader<Item>("Size").
            return string.Format(
                CultureInfo.InvariantCulture,
                @"{0}<{1}>(""{2}"")",
                GetType().Name,
                typeof(T).Name,
                this.DisplayName);
        }
        #endregion
    }
}
