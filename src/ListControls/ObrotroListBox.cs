/*
 * A WPF ListBox with checkbox-style state on top of normal selection: a CheckedItems list, a
 * nullable header check, a header enabled flag and a placeholder string. Most of the behaviour is
 * handed to a ListSupport instance that each control creates in its constructor. The change
 * callbacks for CheckedItems and IsHeaderChecked forward into that instance, and so does the
 * ItemsSource change override. Space with no modifiers toggles the checked state of the selected
 * items in place of the ListBox key handling. BindableSelectedItems shares its property identity
 * with ListSupport through AddOwner.
 */
namespace Obrotro.Console.CommonControls.ListControls
{
    using System;
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class ObrotroListBox : ListBox, IObrotroListControl
    {
        /// <summary>
        /// Identifies the CheckedItems dependency property.
        /// </summary>
        public static readonly DependencyProperty CheckedItemsProperty =
            DependencyProperty.RegisterAttached("CheckedItems",
                                                typeof(IList),
                                                typeof(ObrotroListBox),
                                                new PropertyMetadata(null,
                                                                     (d, e) =>
                                                                     {
                                                                         // The callback throws for any object that is not a
                                                                         // ObrotroListBox, so although CheckedItems is
                                                                         // registered as attached, it cannot be set on other
                                                                         // elements.
                                                                         var listBox = (d as ObrotroListBox);
                                                                         if (d is ObrotroListBox == false)
                                                                         {
                                                                             throw new ArgumentException("d has to be of type ObrotroListBox", "d");
                                                                         }

                                                                         // The full change arguments, holding both the old
                                                                         // and the new list, are passed on, so ListSupport
                                                                         // can react to the collection being replaced.
                                                                         listBox._listSupport.OnCheckedItemsCollectionChanged(e);
                                                                     }));

        /// <summary>
        /// Identifies the IsHeaderChecked dependency property.
        /// </summary>
        public static readonly DependencyProperty IsHeaderCheckedProperty =
            DependencyProperty.RegisterAttached("IsHeaderChecked",
                                                typeof(bool?),
                                                typeof(ObrotroListBox),
                                                new PropertyMetadata(false,
                                                                     (d, e) =>
                                                                     {
                                                                         // Same guard as the CheckedItems callback: the cast
                                                                         // runs before the type test, so listBox is null only
                                                                         // in the case that throws.
                                                                         var listBox = (d as ObrotroListBox);
                                                                         if (d is ObrotroListBox == false)
                                                                         {
                                                                             throw new ArgumentException("d has to be of type ObrotroListBox", "d");
                                                                         }

                                                                         // No change arguments are passed here, so the old
                                                                         // and new header values are not handed on by this
                                                                         // call.
                                                                         listBox._listSupport.OnHeaderCheckedChanged();
                                                                     }));

        /// <summary>
        /// Identifies the IsHeaderEnabled dependency property.
        /// </summary>
        public static readonly DependencyProperty IsHeaderEnabledProperty =
            DependencyProperty.Register("IsHeaderEnabled",
                                        typeof(bool),
                                        typeof(ObrotroListBox),
                                        new UIPropertyMetadata(true));

        /// <summary>
        /// Identifies the NoItemsPlaceholder dependency property.
        /// </summary>
        public static readonly DependencyProperty NoItemsPlaceholderProperty =
            DependencyProperty.Register("NoItemsPlaceholder",
                                        typeof(string),
                                        typeof(ObrotroListBox),
                                        new UIPropertyMetadata(null));

        /// <summary>
        /// AddOwner reuses the identifier owned by ListSupport instead of registering a second
        /// property, so both types read and write the same value.
        /// </summary>
        public static readonly DependencyProperty BindableSelectedItemsProperty = ListSupport.BindableSelectedItemsProperty.AddOwner(typeof(ObrotroListBox));

        /// <summary>
        /// Assigned once in the constructor; the property callbacks and overrides dereference it
        /// without a null check.
        /// </summary>
        private readonly ListSupport _listSupport;

        public ObrotroListBox()
        {
            this._listSupport = new ListSupport(this);
        }

        /// <summary>
        /// Overrides {@link System.Windows.Controls.Control.OnKeyDown}.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only a bare Space is taken over; Shift+Space or Ctrl+Space fall through to the base
            // ListBox handling.
            if (e.Key == Key.Space && e.KeyboardDevice.Modifiers == ModifierKeys.None)
            {
                // Acts on the currently selected items, not on CheckedItems, so the items
                // highlighted by selection are the ones whose checked state flips.
                ListSupport.ToggleSelectedItemsCheckedState(this.SelectedItems);
                // Marking the event handled and returning keeps the base ListBox from also
                // processing the Space press.
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Gets or sets the CheckedItems of the listbox.
        /// Items contained in the collection are checked and highlighted in the UI.
        /// </summary>
        public IList CheckedItems
        {
            get
            {
                // Returns null until a list is assigned, because the registered default is null.
                return (IList)this.GetValue(CheckedItemsProperty);
            }

            set
            {
                this.SetValue(CheckedItemsProperty, value);
            }
        }

        #region Header Support

        /// <summary>
        /// Gets or sets the IsHeaderChecked dependency property of the listbox header.
        /// </summary>
        public bool? IsHeaderChecked
        {
            get
            {
                // The value can be null, since the property is registered as a nullable bool.
                return (bool?)this.GetValue(IsHeaderCheckedProperty);
            }

            set
            {
                this.SetValue(IsHeaderCheckedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the IsHeaderEnabled dependency property.
        /// </summary>
        public bool IsHeaderEnabled
        {
            get
            {
                return (bool)this.GetValue(IsHeaderEnabledProperty);
            }

            set
            {
                this.SetValue(IsHeaderEnabledProperty, value);
            }
        }

        #endregion Header Support

        /// <summary>
        /// Gets or sets the NoItemsPlaceholder dependency property.
        /// </summary>
        public string NoItemsPlaceholder
        {
            get
            {
                return (string)this.GetValue(NoItemsPlaceholderProperty);
            }

            set
            {
                this.SetValue(NoItemsPlaceholderProperty, value);
            }
        }

        /// <summary>
        /// Overrides System.Windows.Controls.ItemsControl.OnItemsSourceChanged.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // ListSupport is notified before the base override runs, and it receives both the old
            // and the new source.
            this._listSupport.OnItemsSourceChangedWorker(oldValue, newValue);
            base.OnItemsSourceChanged(oldValue, newValue);
        }

        #region IObrotroListControl implementation

        /// <summary>
        /// Helper method: Provide access to base items collection.
        /// </summary>
        ItemCollection IObrotroListControl.Items
        {
            // The explicit implementation exposes the base Items collection through the interface
            // without adding a public member.
            get { return this.Items; }
        }

        /// <summary>
        /// The static accessor works on any DependencyObject; the cast expects the stored value to
        /// be an IList or null.
        /// </summary>
        public static IList GetBindableSelectedItems(DependencyObject obj)
        {
            return (IList)obj.GetValue(BindableSelectedItemsProperty);
        }

        /// <summary>
        /// Writes to whatever object is given, which is not limited to ObrotroListBox instances.
        /// </summary>
        public static void SetBindableSelectedItems(DependencyObject obj, IList value)
        {
            obj.SetValue(BindableSelectedItemsProperty, value);
        }
        #endregion IObrotroListControl implementation
    }
}
