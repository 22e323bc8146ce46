using System;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Arguments of a value change: the value before and after it.
    /// </summary>
    public class ChangingEventArgs : EventArgs
    {
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }

        public ChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
