namespace AssemblyCSharp
{
    /// <summary>
    /// Represent a syndication request.
    /// </summary>
    public class AppSyndicationRequest
    {
        /// <summary>
        /// Get request url.
        /// </summary>
        public string RequestUrl { get; private set; }
        
        /// <summary>
        /// Get request errors.
        /// </summary>
        public string Errors { get; set; }
        
        /// <summary>
        /// Get the result document.
        /// </summary>
        public AppSyndicationDocument Result { get; set; }

        /// <summary>
        /// Create new request with url.
        /// </summary>
        /// <param name="url">Request url</param>
        public AppSyndicationRequest(string url)
        {
            RequestUrl = url;
        }
    }
}
