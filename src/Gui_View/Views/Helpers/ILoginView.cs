/*
 * A login view that can display an error message given by a term.
 */
using System;

namespace AssemblyCSharp
{
	public interface ILoginView : IMVCItem, IView
	{
		void DisplayErrorMessage( String term );
	}
}
