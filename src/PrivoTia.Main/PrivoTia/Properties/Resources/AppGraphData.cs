namespace AssemblyCSharp
{
    /// <summary>
    /// Represent the data for a single graph request.
    /// holds a history data and a streaming asset.
    /// </summary>
    public class AppGraphData
    {
        public AppGraphDataBase GraphHistory { get; private set; }

        public AppGraphDataRequest Request { get; private set; }

        /// <summary>
        /// Get StreamingAsset if were able to retrieve it. null other wise.
        /// Not all games support streaming data.
        /// </summary>
        public GameStreamingAsset StreamingData { get; private set; }

        /// <summary>
        /// Create the data
        /// </summary>
        /// <param name="history">History information of the asset</param>
        /// <param name="request">The original request of the data</param>
        /// <param name="stream">Streaming asset, or null of no streaming data.</param>
        public AppGraphData(AppGraphDataBase history, AppGraphDataRequest request, GameStreamingAsset stream)
        {
            // Stored as given, with no null checks. AppGraphDataModel passes a null stream for
            // expired options and a null history on error.
            StreamingData = stream;
            Request = request;
            GraphHistory = history;
        }

    }
}
