/*
 * Carries the position to double up, with NewPosition and Errors left settable for the outcome.
 */
namespace AssemblyCSharp
{
    public class AppDoubleUpRequest
    {
        public AppPlatformPositionBase Position { get; private set; }

        public AppPlatformPositionBase NewPosition { get; set; }

        public string Errors { get; set; }

        public AppDoubleUpRequest(AppPlatformPositionBase position)
        {
            Position = position;
        }
    }
}
