/*
 * Carries a single value of type T as event arguments; the value is set once in the constructor
 * and read back through Data.
 */
using System;

namespace AssemblyCSharp
{
    public class EventArg<T> : EventArgs
    {
        private readonly T p_EventData;

        public EventArg(T data)
        {
            p_EventData = data;
        }

        public T Data
        {
            get
            {
                return p_EventData;
            }
        }
    }
}
