/*
 * View model for one key/value summary row: the key is any object and the values are an observable
 * collection of objects, while Key, TrimText and Visibility live in the inherited property bag.
 * The main constructor copies the non-null values in order and marks the row visible. The two
 * other constructors set nothing, so Value stays null for them.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Unity;

namespace Obrotro.Console.CommonControls.SummaryBoxControl
{
    public class SummaryLineViewModel : ViewModelBase
    {
        public SummaryLineViewModel(IUnityContainer container, [Localizable(true)]object key, [Localizable(true)] params object[] value)
            : base(container)
        {
            Value = new ObservableCollection<object>();

            Key = key;
            if (value != null)
            {
                // Null entries are skipped, so values ("a", null, "b") give a two-item collection;
                // a null array leaves the collection empty but not null.
                foreach (var line in value.Where(v => v != null))
                {
                    Value.Add(line);
                }
            }

            Visibility = Visibility.Visible;
        }

        public SummaryLineViewModel(IUnityContainer container) :
            base(container)
        {
            // required for designer
        }

        /// <summary>
        /// Creates its own empty container instead of receiving one, and, like the container-only
        /// constructor, leaves Value null.
        /// </summary>
        [Obsolete("This constructor is only for use in XAML for layout purposes")]
        public SummaryLineViewModel()
            : base(new UnityContainer())
        {
            // required for designer
        }

        public bool TrimText
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }

        public object Key
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<object>(); }
            set { PropertyBag.SetAuto(value); }
        }

        public ObservableCollection<object> Value { get; private set; }

        public Visibility Visibility
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<Visibility>(); }
            set { PropertyBag.SetAuto(value); }
        }
    }
}
