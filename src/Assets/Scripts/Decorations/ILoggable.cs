/*
 * Declares a single method that returns a string form of the implementing object.
 */
namespace AssemblyCSharp
{
	public interface ILoggable
	{
		string ValidToString();
	}
}
