/*
 * Empty spacer row for the summary list whose only state is a Visibility held in the inherited
 * property bag; the container constructor makes it visible.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Unity;

namespace Obrotro.Console.CommonControls.SummaryBoxControl
{
    public class SummarySpacerLineViewModel : ViewModelBase
    {
        public SummarySpacerLineViewModel(IUnityContainer container) :
            base(container)
        {
            Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Creates a fresh container of its own and does not set Visibility.
        /// </summary>
        [Obsolete("This constructor is only for use in XAML for layout purposes")]
        public SummarySpacerLineViewModel()
            : base(new UnityContainer())
        {
            // required for designer
        }
        public Visibility Visibility
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<Visibility>(); }
            set { PropertyBag.SetAuto(value); }
        }
    }
}
