/*
 * Declares a tab lifecycle: a CanEnter check plus Enter and Exit actions.
 */
namespace AssemblyCSharp
{
	public interface IPageTabItem
	{
		void Enter ();
		bool CanEnter();
		void Exit ();
	}
}
