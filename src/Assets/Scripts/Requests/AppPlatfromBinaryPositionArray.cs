/*
 * Declares an empty binary position array type with a default constructor.
 */
namespace AssemblyCSharp
{
	public class AppPlatfromBinaryPositionArray
	{
		public AppPlatfromBinaryPositionArray()
		{
		}
	}
}
