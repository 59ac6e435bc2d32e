/*
 * Serializable resource entry that holds three Font references and has no logic.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	[Serializable]
	public class GameFontSet : GameResourceBase
	{
		public Font X1;
		public Font X2;
		public Font X4;
	}
}
