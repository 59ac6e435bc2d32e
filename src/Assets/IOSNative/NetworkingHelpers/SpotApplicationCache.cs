namespace Spot
{
	// The maker's download cache: HttpEnabledConnection names it (a using alias) and nothing uses it.
	public class ApplicationCache
	{
	}
}
