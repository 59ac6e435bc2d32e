/*
 * Implements INameString by returning the name captured at construction, unchanged.
 */
namespace AssemblyCSharp
{
	public class ValidationSingleName : INameString
	{
		private string mName;

		public ValidationSingleName (string name)
		{
			mName = name;
		}

		#region INameString implementation

		public string GetName ()
		{
			return mName;
		}

		#endregion
	}
}
