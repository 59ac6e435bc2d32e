/*
 * Serializable resource entry that adds one AudioClip reference to the shared resource base.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	[Serializable]
	public class GameAudioClipSet : GameResourceBase
	{
		public AudioClip Clip;
	}
}
