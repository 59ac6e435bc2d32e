/*
 * Declares switching an input between normal and error modes, with an error term and an IsError
 * flag.
 */
namespace AssemblyCSharp
{
	public interface IErrorInput
	{
		void EnterNormalMode();
		void EnterErrorMode(string errorTerm);
		bool IsError{get;}
	}
}
