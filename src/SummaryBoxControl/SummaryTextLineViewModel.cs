/*
 * Free-text summary row that keeps a string and a Visibility in the inherited property bag; the
 * text constructor stores both and marks the row visible, while the container-only constructor
 * sets neither.
 */
using System.Diagnostics;
using System.Windows;
using Unity;

namespace Obrotro.Console.CommonControls.SummaryBoxControl
{
    public class SummaryTextLineViewModel : ViewModelBase
    {
        public SummaryTextLineViewModel(IUnityContainer container, string text)
            : base(container)
        {
            Text = text;
            Visibility = Visibility.Visible;
        }

        public SummaryTextLineViewModel(IUnityContainer container) :
            base(container)
        {
            // required for designer
        }

        public string Text
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<string>(); }
            set { PropertyBag.SetAuto(value); }
        }
        
        public Visibility Visibility
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<Visibility>(); }
            set { PropertyBag.SetAuto(value); }
        }

        /// <summary>
        /// Returns the text itself, so a list showing this row without a template shows its text; a
        /// null Text gives null.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
