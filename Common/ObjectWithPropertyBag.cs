using System.ComponentModel;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// A lightweight base that keeps its properties in a <see cref="Common.PropertyBag"/> and raises
    /// <see cref="PropertyChanged"/> for each change in it.
    /// </summary>
    public abstract class ObjectWithPropertyBag : INotifyPropertyChanged
    {
        private readonly PropertyBag _propertyBag = new PropertyBag();

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectWithPropertyBag"/> class.
        /// </summary>
        protected ObjectWithPropertyBag()
        {
            _propertyBag.PropertyChanged += (sender, e) =>
            {
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, e);
                }
            };
        }

        /// <summary>
        /// Raised after a property's value changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the store of this object's properties.
        /// </summary>
        protected PropertyBag PropertyBag
        {
            get { return _propertyBag; }
        }
    }
}
