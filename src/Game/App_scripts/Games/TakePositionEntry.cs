namespace AssemblyCSharp
{
	/// <summary>
	/// A position being taken: what was asked, and the confirmation waiting for its result.
	/// </summary>
	public class TakePositionEntry
	{
		public AppTakePositionData Data { get; set; }

		public AppTakePositionConfirmation Confirmation { get; set; }
	}
}
