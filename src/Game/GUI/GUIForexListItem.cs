/*
 * An empty class with only a parameterless constructor and no behaviour.
 */
using UnityEngine;


namespace AssemblyCSharp
{
    public class GUIForexListItem
    {
        public GUIForexListItem()
        {
        }
    }
}
