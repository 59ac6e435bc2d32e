/*
 * Price request for an option and a position fixed at construction, with Response and Errors left
 * settable to receive the outcome.
 */
namespace AssemblyCSharp
{
    public class AppPlatformPriceRequest
    {
        
        public AppPlatformOptionBase Option { get; private set; }

        public AppPlatformPositionBase Position { get; private set; }

        public AppPriceResponseBase Response { get; set; }
        
        public string Errors { get; set; }

        public AppPlatformPriceRequest(AppPlatformOptionBase option, AppPlatformPositionBase position)
        {
            Option = option;
            Position = position;
        }
    }
}
