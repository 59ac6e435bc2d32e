namespace AssemblyCSharp
{
    public class AppGraphDataRequest
    {
        /// <summary>
        /// Get requested type of request. use GameInfo.RequestType to retrieve the values. 
        /// </summary>
        public string RequestType { get; private set; }

        /// <summary>
        /// Get request type parameter. values are GameInfo.RequestType
        /// </summary>
        public string RequestParams { get; private set; }

        /// <summary>
        /// Get request target 
        /// </summary>
        public string RequestFor { get; private set; }

        /// <summary>
        /// Get the identifier of the queried game, not the unique name that uses in the system.
        /// </summary>
        public string GameId { get; private set; }

        /// <summary>
        /// Get the queried asset.
        /// </summary>
        public AppPlatformAssetData Data { get; private set; }

        /// <summary>
        /// Get the request time.
        /// </summary>
        public int RequestTime { get; set; }

        /// <summary>
        /// Get error message that occured when executing the request.
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// If there is no erorr, this property isn't null.
        /// </summary>
        public AppGraphData Result { get; set; }

        /// <summary>
        /// Get the option relating to the requesting asset.
        /// </summary>
        public AppPlatformOptionBase Option { get; private set; }

        /// <summary>
        /// Get the position relating to the requesting asset. if this request is no to draw a position's graph (an hour glass)
        /// this value is null.
        /// </summary>
        public AppPlatformPositionBase Position { get; private set; }

        public object[] AdditionalData { get; set; }

        /// <summary>
        /// Leaves Data null, so RequestStreamingGraphData returns null for this request.
        /// RequestTime stays 0, and expired must not be null.
        /// </summary>
        public AppGraphDataRequest(string gameId, AppExpiredPositionBase expired, string requestType, string requestParam)
        {
            RequestType = requestType;
            RequestParams = requestParam;
            GameId = gameId;
            Data = null;
            Option = expired.ExpiredOption;
        }

        public AppGraphDataRequest(string gameId, AppPlatformAssetData data, AppPlatformOptionBase option, int requestTime, string requestType, string requestParam, string requestFor, AppPlatformPositionBase position)
        {
            RequestFor = requestFor;
            RequestType = requestType;
            RequestParams = requestParam;
            GameId = gameId;
            Data = data;
            Option = option;
            Position = position;
            RequestTime = requestTime;
        }

        /// <summary>
        /// RequestTime stays 0 and Position stays null unless a longer overload sets them.
        /// </summary>
        public AppGraphDataRequest(string gameId, AppPlatformAssetData data, AppPlatformOptionBase option, string requestType = null, string requestParam = null)
        {
            RequestType = requestType;
            RequestParams = requestParam;
            GameId = gameId;
            Data = data;
            Option = option;
        }

        public AppGraphDataRequest(string gameId, AppPlatformAssetData data, AppPlatformOptionBase option, int requestTime, string requestType, string requestParam)
            : this(gameId, data, option, requestType, requestParam)
        {
            GameId = gameId;
            RequestTime = requestTime;

        }

        /// <summary>
        /// A null or "Regular" RequestType counts as the same type. Strings compare by value. Data,
        /// Option and Position compare with ==, which is reference identity unless those types
        /// overload it. A null argument throws.
        /// </summary>
        public bool Compare(AppGraphDataRequest request)
        {
            string left = RequestType;
            string right = request.RequestType;

            // Normalise "Regular" to null so either form matches the other.
            if (left == "Regular")
                left = null;
            if (right == "Regular")
                right = null;

            if (left != right)
                return false;

            if (RequestParams != request.RequestParams)
                return false;

            if (RequestFor != request.RequestFor)
                return false;

            if (GameId != request.GameId)
                return false;

            if (Data != request.Data)
                return false;

            if (RequestTime != request.RequestTime)
                return false;

            if (Option != request.Option)
                return false;

            if (Position != request.Position)
                return false;

            return true;
        }
    }
}
