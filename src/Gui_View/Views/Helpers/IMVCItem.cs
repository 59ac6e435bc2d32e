/*
 * Base contract for MVC parts: a single parameterless Initialize method.
 */
namespace AssemblyCSharp
{
	public interface IMVCItem
	{
		void Initialize();
	}
}
