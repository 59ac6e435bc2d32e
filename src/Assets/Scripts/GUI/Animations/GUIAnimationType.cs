/*
 * Enumerates GUI animation kinds: fades, pops with matching back variants, appear and disappear
 * moves toward sides and corners, and scroll variants.
 */
using System;

namespace AssemblyCSharp
{
	/// <summary>
	/// Unity stores serialized enum fields by their integer value, so inserting or reordering
	/// members changes what saved data means.
	/// </summary>
	[Serializable]
	public enum GUIAnimationType
	{
		//Fades
		FadeInAnimation,
		FadeOutAnimation,
		
		//Pops
		PopUpAnimation,PopBackUpAnimation,
		
		PopDownAnimation,PopBackDownAnimation,
		
		PopLeftAnimation,PopBackLeftAnimation,
		
		/// <summary>
		/// PopRightAnimation is 8 and PopBackRightAnimation is 9, so the explicit 10 below
		/// continues the sequence with no gap or overlap.
		/// </summary>
		PopRightAnimation,PopBackRightAnimation,
			
		//Sides
		ApearAnimation=10, ApearTopAnimation, ApearLeftAnimation, ApearRightAnimation, ApearBottomAnimation, ApearRightTopAnimation,
		ApearLeftTopAnimation, ApearRightBottomAnimation, ApearLeftBottomAnimation,
		DisapearAnimation, DisapearTopAnimation, DisapearLeftAnimation, DisapearRightAnimation, DisapearBottomAnimation, DisapearRightTopAnimation, 
		DisapearLeftTopAnimation, DisapearRightBottomAnimation, DisapearLeftBottomAnimation,
		
		ApearScrollTop,DisapearScrollTop
	}
}
