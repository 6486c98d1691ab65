using System;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Marks a view as the one shown for a view-model type. AutoDataTemplateResourceDictionary
    /// collects these views.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DataTemplatedAttribute : Attribute
    {
        /// <summary>
        /// Registers the marked view for viewModelType.
        /// </summary>
        public DataTemplatedAttribute(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        /// <summary>
        /// The view-model type that the marked view shows.
        /// </summary>
        public Type ViewModelType { get; private set; }
    }
}
