/*
 * Base for expired positions. Subclasses supply ExpiredOption, and because IJsonParsable is
 * declared here, every subclass inherits it.
 */
namespace AssemblyCSharp
{
    public abstract class AppExpiredPositionBase : AppPlatformPositionBase, IJsonParsable
    {
        public AppExpiredPositionBase()
        {
        }

        public abstract AppExpiredOptionBase ExpiredOption { get; }

        public override string GameId { get; set; }
    }
}
