/*
 * Serializable resource entry that holds three Material references and has no behavior of its own.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	[Serializable]
	public class GameMaterialSet : GameResourceBase
	{
		public Material X1;
		public Material X2;
		public Material X3;
	}
}
