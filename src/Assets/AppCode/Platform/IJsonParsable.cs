namespace AssemblyCSharp
{
	// Marker of a class that PlatfromJsonParser fills from JSON, property by property.
	public interface IJsonParsable
	{
	}
}
