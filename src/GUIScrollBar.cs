using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Gui scroll bar common base.
	/// This class does not know anything of any scrollable components.
	/// It only holds the total and current scroll amounts.
	/// </summary>
	public abstract class GUIScrollBar : GUIComponent
	{
		/// <summary>
		/// This base never assigns mBar or mThumb.
		/// </summary>
		protected IGameDrawable mBar;
		protected IGameDrawable mThumb;
		
		public GUIScrollBar (PrivotiaApplicationBase game, string name) : base(name,game)
		{
		}
		/// <summary>
		/// Gets or sets the drawable name of the bar.
		/// This is the part of the scrollbar drawn in the whole area "behind" the thumb.
		/// </summary>
		/// <value>
		/// The name of the bar drawable.
		/// </value>
		public string BarDrawableName{get;set;}
		/// <summary>
		/// Gets or sets the name of the Thumb drawable. 
		/// The thumb is the part of the scroll bar indicating where in the scrollable your looking
		/// </summary>
		/// <value>
		/// The name of the thumb drawable.
		/// </value>
		public string ThumbDrawableName{get;set;}
		
		/// <summary>
		/// Gets or sets the scroll amount, how far down the scrollable we are scrolled.
		/// </summary>
		/// <value>
		/// The scroll amount.
		/// </value>
		public virtual float ScrollAmount{get;set;}
		/// <summary>
		/// Gets or sets the scroll total amount.
		/// This is the total amount that is scrollable in the scrollable
		/// </summary>
		/// <value>
		/// The scroll total.
		/// </value>
		public virtual float ScrollTotal{get;set;}
	}
}
