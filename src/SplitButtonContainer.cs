/*
 * Defines an ItemsControl that wraps each item in a SplitButton and tags each DependencyObject
 * item with its position.
 */
using Obrotro.Console.Chrome;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
    public class SplitButtonContainer : ItemsControl
    {
        static SplitButtonContainer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitButtonContainer),
                new FrameworkPropertyMetadata(typeof(SplitButtonContainer)));
        }

        /// <summary>
        /// Every change re-tags all items, because adding or removing one item can change which is
        /// first or last. With three items, indices 0, 1 and 2 get First, Central and Last. A
        /// single item gets First, and non-DependencyObject items are skipped.
        /// </summary>
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                DependencyObject obj = Items[i] as DependencyObject;
                if (obj != null)
                {
                    if (i == 0)
                        SplitButton.SetButtonType(obj, SplitButtonType.First);
                    else if (i == Items.Count - 1)
                        SplitButton.SetButtonType(obj, SplitButtonType.Last);
                    else
                        SplitButton.SetButtonType(obj, SplitButtonType.Central);
                }
            }

            base.OnItemsChanged(e);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new SplitButton();
        }
    }
}
