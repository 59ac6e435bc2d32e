/*
 * Abstract base for per-game position info; each subclass only has to report its game name.
 */
namespace AssemblyCSharp
{
	public abstract class GamePositionInfo
	{
		public abstract string GameName { get; }
		
		protected GamePositionInfo ()
		{
		}
	}
}
