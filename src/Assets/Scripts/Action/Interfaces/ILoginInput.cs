/*
 * Exposes a Login event that carries a string-to-string dictionary of login fields.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public interface ILoginInput {
		event Action < Dictionary<string, string> > Login;
	}
}
