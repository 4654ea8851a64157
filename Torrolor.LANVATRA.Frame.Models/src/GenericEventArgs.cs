using System;

namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// Event data that carries one value of any type.
    /// </summary>
    public class GenericEventArgs<T> : EventArgs
    {
        public T Value { get; private set; }

        public GenericEventArgs(T value)
        {
            Value = value;
        }
    }
}
