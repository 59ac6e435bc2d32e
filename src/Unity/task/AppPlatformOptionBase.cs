/*
 * Contract for option and rule types: each reports its validity, a game id and an id string.
 */
namespace AssemblyCSharp
{
	public abstract class AppPlatformOptionBase
	{
		public abstract bool IsValid();
		public abstract string GameId { get; set; } 
		public abstract string GetId();
	}
}
