/*
 * Rollover request moving a position to a new option, with Response and Error settable for the
 * outcome.
 */
namespace AssemblyCSharp
{
    public class AppRolloverRequest
    {
        public AppPlatformPositionBase Position { get; private set; }

        public AppPlatformOptionBase NewOption { get; private set; }

        public AppBinaryRolloverResponse Response { get; set; }
        public string Error { get; set; }

        public AppRolloverRequest(AppPlatformPositionBase position, AppPlatformOptionBase newOption)
        {
            Position = position;
            NewOption = newOption;
        }
    }
}
