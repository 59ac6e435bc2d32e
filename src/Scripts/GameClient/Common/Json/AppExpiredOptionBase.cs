/*
 * Adds GetEndRate so a closing rate can be read without knowing the concrete option type.
 */
namespace AssemblyCSharp
{
    public abstract class AppExpiredOptionBase : AppPlatformOptionBase
    {
        public abstract decimal? GetEndRate();

        public AppExpiredOptionBase()
        {
        }
    }
}
