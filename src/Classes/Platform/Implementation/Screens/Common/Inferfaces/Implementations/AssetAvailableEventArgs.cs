/*
 * Reports graph data for an asset together with the request that produced it. The constructor
 * reads AssetId from request.Data.id with an explicit int cast, so request must be non-null.
 */
using System;

using LitJson;

namespace AssemblyCSharp
{
    public class AssetAvailableEventArgs : EventArgs
    {
        public AssetAvailableEventArgs(AppGraphDataBase data, AppGraphDataRequest request)
        {
            Data = data;
            AssetId = (int) request.Data.id.Value;
            Request = request;
        }

        public int AssetId { get; private set; }
        public AppGraphDataBase Data { get; private set; }
        public AppGraphDataRequest Request { get; private set; }
    }
}
