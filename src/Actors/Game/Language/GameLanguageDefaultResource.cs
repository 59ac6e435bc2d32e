/*
 * Language resource whose own table holds only an empty key mapped to an empty string; every other
 * lookup falls through to Terms.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class GameLanguageDefaultResource : GameLanguageResource
	{
		public GameLanguageDefaultResource(GameResources res) : base(new Dictionary<string, string>())
		{
			AddValue(string.Empty, string.Empty);
		}
	}
}
