/*
 * Holds one subscriber's callback for a named property. NotifyChange runs the stored action and
 * does nothing when the action is null. Orphaned is a flag that is only stored here, for callers
 * to set and read.
 */
using System;

namespace Obrotro.Console.CommonControls.PropertyChangedSupport
{
    internal sealed class ListenerLeaf
    {
        public ListenerLeaf(string propertyName, Action action)
        {
            this.PropertyName = propertyName;
            this.NotifyAction = action;
        }

        public string PropertyName
        {
            get;
            private set;
        }

        private Action NotifyAction
        {
            get;
            set;
        }

        public bool Orphaned
        {
            get;
            set;
        }

        public void NotifyChange()
        {
            if (this.NotifyAction != null)
            {
                this.NotifyAction();
            }
        }
    }
}
