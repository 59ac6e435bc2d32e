namespace AssemblyCSharp
{
	// Marks the action that updates the customer's personal details.
	public interface IUpdateDetailsAction
	{
	}
}
