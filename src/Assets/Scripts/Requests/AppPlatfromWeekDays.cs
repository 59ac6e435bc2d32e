/*
 * Declares an empty week days type with a default constructor.
 */
namespace AssemblyCSharp
{
	public class AppPlatfromWeekDays
	{
		public AppPlatfromWeekDays()
		{
		}
	}
}
