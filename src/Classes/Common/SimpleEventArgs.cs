/*
 * Event arguments carrying one string, set in the constructor and read-only to other code.
 */
using System;

namespace AssemblyCSharp
{
    public class SimpleEventArgs : EventArgs
    {
        public SimpleEventArgs(string a)
        {
            Arg = a;
        }

        public string Arg { get; private set; }
    }
}
