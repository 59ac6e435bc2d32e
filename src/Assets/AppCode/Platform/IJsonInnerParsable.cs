namespace AssemblyCSharp
{
	// Marker of a class whose JSON is parsed into its InnerData property (PlatfromJsonParser.ParseToObject).
	public interface IJsonInnerParsable
	{
	}
}
