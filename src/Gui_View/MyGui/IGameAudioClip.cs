/*
 * Declares playing this clip through a supplied Unity AudioSource.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public interface IGameAudioClip
	{
		void PlayOnAudioSource( AudioSource source );
	}
}
