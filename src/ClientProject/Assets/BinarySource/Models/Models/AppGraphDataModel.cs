using System;

using System.Collections.Generic;

namespace AssemblyCSharp
{
    /// <summary>
    /// Pending requests are dictionary keys. AppGraphDataRequest does not override Equals, so a
    /// reply must carry the same request instance to be matched; Compare plays no part in the
    /// lookup.
    /// </summary>
    public class AppGraphDataModel : AppInnerModelBase
    {
        /// <summary>
        /// Keep all pending requests with callbacks.
        /// sometimes, if there is a timeout and we resend or if we are waiting for two events
        /// we will receive events that we don't have recorded requests for 
        /// because the requests were removed from this dictionary.
        /// 
        /// see also: AppGraphDataRequest.Compare
        /// </summary>
        private Dictionary<AppGraphDataRequest, Action<AppGraphDataRequest>> mRequests = new Dictionary<AppGraphDataRequest, Action<AppGraphDataRequest>>();


        public AppGraphDataModel(AppMainModel mainModel)
            : base(mainModel)
        {
        }

        public override void InnerInitialize()
        {
            MainModel.Connection.OnAssetDataAvailable += AssetDataAvailable;
        }

        /// <summary>
        /// Request numeric streaming graph.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GameStreamingAsset RequestStreamingGraphData(AppGraphDataRequest request)
        {
            // get game from brands list.()
            GameLogicBase game = MainModel.GetGameLogic(request.GameId);

            // game not found.
            if (game == null)
                return null;

            // An asset without an id has no streaming source, so the result is null.
            if (request.Data == null || !request.Data.id.HasValue)
                return null;

            string requestId = game.GetGraphRequestId(request);

            return MainModel.Connection.StreamingAssets.Create((int)request.Data.id.Value, game.GetStreamerRequestString(request), requestId);
        }

        private void AssetDataAvailable(object sender, AssetAvailableEventArgs args)
        {
            Action<AppGraphDataRequest> callback;
            // removes the request if exists.
            if (mRequests.TryGetValue(args.Request, out callback))
            {
                GameStreamingAsset streaming = null;
                AppGraphData data = null;
                // On error the result stays null. Expired options never get a streaming asset.
                if (args.Request.Error == null)
                {
                    if (!(args.Request.Option is AppExpiredOptionBase))
                        streaming = RequestStreamingGraphData(args.Request);

                    data = new AppGraphData(args.Data, args.Request, streaming);
                }

                args.Request.Result = data;
                
                // The entry is removed only after the callback returns. Re-requesting the same
                // instance from inside the callback makes Add throw.
                callback(args.Request);

                mRequests.Remove(args.Request);
            }
        }

        /// <summary>
        /// Requset the history graph for the asset.
        /// at this point, we don't know if this asset is open/not there is a sepcific additional request for the binary game. search for 'openTimestamp' Data field in the asset, if it is there.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="callback"></param>
        public void RequestGraphData(AppGraphDataRequest request, Action<AppGraphDataRequest> callback)
        {
            // A request without a callback is dropped and never sent.
            if (callback == null)
                return;

            // Add throws if this request instance is still pending.
            mRequests.Add(request, callback);
            MainModel.Connection.GetGraphData(request);
        }

    }
}
