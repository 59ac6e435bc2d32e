/*
 * Serializable set of list layout numbers whose defaults come from the field initializers.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	[Serializable]
	public class GameListProperties
	{
		public float BarSize = 0f;
		public float ItemHeight = 75f;
		public float Gutter = 11f;
		public float Padding = 0.2f;
	}
}
