namespace AssemblyCSharp
{
	// Marks the actions of the binary products (price, sell, rollover).
	public interface IBinaryAction
	{
	}
}
