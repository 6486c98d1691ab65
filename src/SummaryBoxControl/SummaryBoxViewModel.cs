/*
 * Keeps the ordered rows that the summary box shows: key/value lines, plain text lines and
 * spacers, each built with this view model's container. UpdateSummary empties the list and then
 * raises SummaryUpdateRequest, so subscribers refill it through the AddSummaryLine and
 * AddSummarySpacer methods.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using Unity;

namespace Obrotro.Console.CommonControls.SummaryBoxControl
{
    public class SummaryBoxViewModel : ViewModelBase
    {
        public SummaryBoxViewModel(IUnityContainer container)
            : base(container)
        {
            SummaryItems = new ObservableCollection<object>();
        }

        /// <summary>
        /// Typed as object so the line, text and spacer view models can share one collection; the
        /// private setter means callers change its contents but cannot swap the instance.
        /// </summary>
        public ObservableCollection<object> SummaryItems { get; private set; }

        public event EventHandler SummaryUpdateRequest;

        public SummaryLineViewModel AddSummaryLine([Localizable(true)]string key, [Localizable(true)]string value)
        {
            SummaryLineViewModel item = new SummaryLineViewModel(Container, key, value);
            SummaryItems.Add(item);
            return item;
        }

        /// <summary>
        /// The values go to SummaryLineViewModel as given, where null entries are dropped.
        /// </summary>
        public SummaryLineViewModel AddSummaryLine([Localizable(true)]string key, [Localizable(true)] params object[] values)
        {
            var item = new SummaryLineViewModel(Container, key, values);
            SummaryItems.Add(item);
            return item;
        }

        public SummaryLineViewModel AddSummaryLine([Localizable(true)]string key, int value)
        {
            // Formats the number with the current culture and passes the string to the
            // single-value overload.
            return AddSummaryLine(key, value.ToString(CultureInfo.CurrentCulture));
        }
        
        /// <summary>
        /// Unlike the other overloads, this one returns nothing, so the text row cannot be adjusted
        /// afterwards.
        /// </summary>
        public void AddSummaryLine([Localizable(true)]string text)
        {
            SummaryItems.Add(new SummaryTextLineViewModel(Container, text));
        }

        public SummarySpacerLineViewModel AddSummarySpacer()
        {
            var line = new SummarySpacerLineViewModel(Container);
            SummaryItems.Add(line);
            return line;
        }

        public void Clear()
        {
            SummaryItems.Clear();
        }

        public void UpdateSummary()
        {
            // Clearing before raising the event means handlers build the rows from an empty list
            // instead of appending to the old ones.
            Clear();
            FireEvent(SummaryUpdateRequest);
        }
    }
}
