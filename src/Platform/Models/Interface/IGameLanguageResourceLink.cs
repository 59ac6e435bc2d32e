/*
 * Exposes string data, an Update method and a Changed event.
 */
using System;

namespace AssemblyCSharp
{
	public interface IGameLanguageResourceLink {
		event Action Changed;
		String Data{ get; }
		void Update();
	}
}
