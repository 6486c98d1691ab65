using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Keeps the map from view-model types to the views marked with
    /// <see cref="DataTemplatedAttribute" />. An instance, merged into the resources, holds one
    /// implicit DataTemplate per view model, so any content bound to a view model shows its view.
    /// </summary>
    public class AutoDataTemplateResourceDictionary : ResourceDictionary
    {
        private static readonly object MapLock = new object();
        private static readonly IDictionary<Type, Type> ViewsByViewModel = new Dictionary<Type, Type>();

        /// <summary>
        /// Creates a DataTemplate for each view loaded so far.
        /// </summary>
        public AutoDataTemplateResourceDictionary()
        {
            lock (MapLock)
            {
                foreach (var pair in ViewsByViewModel)
                {
                    var template = new DataTemplate(pair.Key) { VisualTree = new FrameworkElementFactory(pair.Value) };
                    Add(template.DataTemplateKey, template);
                }
            }
        }

        /// <summary>
        /// Adds every view of the assembly marked with DataTemplated to the map. Call it before
        /// the dictionary is created.
        /// </summary>
        public static void LoadAutoDataTemplates(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            foreach (var viewType in assembly.GetTypes())
            {
                foreach (DataTemplatedAttribute attribute in viewType.GetCustomAttributes(typeof(DataTemplatedAttribute), false))
                {
                    lock (MapLock)
                    {
                        ViewsByViewModel[attribute.ViewModelType] = viewType;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the view of the view-model type or, like an implicit DataTemplate, of its nearest
        /// base type.
        /// </summary>
        public static bool TryGetViewForViewModel(Type viewModelType, out Type viewType)
        {
            lock (MapLock)
            {
                for (var type = viewModelType; type != null; type = type.BaseType)
                {
                    if (ViewsByViewModel.TryGetValue(type, out viewType))
                    {
                        return true;
                    }
                }
            }

            viewType = null;
            return false;
        }
    }
}
