/*
 * Contract for position types: each reports its validity, a game id and its position id as text.
 */
namespace AssemblyCSharp
{
	public abstract class AppPlatformPositionBase
	{
		public abstract string GameId{ get; set; }
		public abstract bool IsValid ();
		public abstract string PositionIdString{ get; }
	}
}
