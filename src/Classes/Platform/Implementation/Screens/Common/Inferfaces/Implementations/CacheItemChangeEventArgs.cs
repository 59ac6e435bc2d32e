/*
 * Announces a cache change by carrying an object and a Type value, both set once in the
 * constructor and read-only afterwards.
 */
using System;

namespace AssemblyCSharp
{
    public class CacheItemChangeEventArgs : EventArgs
    {
        public CacheItemChangeEventArgs(System.Type cacheType, object cacheObject)
        {
            CacheType = cacheType;
            CacheObject = cacheObject;
        }

        public System.Type CacheType { get; private set; }
        public object CacheObject { get; private set; }
    }

}
