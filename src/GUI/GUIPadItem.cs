/*
 * Wraps one inner component in a padded layout; subclasses create the inner item and report its
 * height for a given width. GetHeight scales the default layout to the width, finds the inner
 * item's slot, asks for the inner height at the slot width, then adds the top and bottom padding.
 * For example, a 200x100 default at width 400 gives an outer 400x200; a slot from y 20 to 180 with
 * inner height 300 yields 20 + 300 + 20 = 340.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public abstract class GUIPadItem<T> : GUILayoutPanel, IScrollListHeight where T : GUIComponent
	{
		public GUIPadItem(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Layout_Pad_Label)
		{
			DefaultMatcher = new GUIRelativeDistanceMatcher(app);
			// CreateInnerItem is called from this base constructor, before the subclass
			// constructor body has run.
			AddChild(InnerItem = CreateInnerItem(app, AppLayoutNames.Unity_Label_Data));
		}

		public T InnerItem
		{
			get;
			private set;
		}

		public abstract T CreateInnerItem(PrivotiaApplicationBase app, string name);
		public abstract float GetInnerComponentHeight(float innerWidth);

		public float GetHeight(float width)
		{
			float outerWidth = width;
			float outerHeight = width * DefaultSizeY / DefaultSizeX;

			Rect outerSize = new Rect(0, 0, width, outerHeight);

			Rect innerComponentSize = GetComponentPosition(InnerItem, outerSize);
			width = innerComponentSize.width;
			
			float height = GetInnerComponentHeight(width);
			
			height += innerComponentSize.y;
			height += outerSize.yMax - innerComponentSize.yMax;

			return height;
		}
	}
}
