/*
 * Holds a resource name, which starts as an empty string until a value is set.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class GameResourceBase
    {
        private string mName = string.Empty;

        public string Name {
            get
            {
                return this.mName;
            }
            set
            {
                this.mName = value;
            }
        }
    }
}
