/*
 * JSON-parsable position result contract that carries a game id string you can read and set.
 */
using AssemblyCSharp;

namespace AssemblyCSharp
{
	public interface AppPositionResultBase : IJsonParsable {
		string GameId { set; get; }
	}
}
