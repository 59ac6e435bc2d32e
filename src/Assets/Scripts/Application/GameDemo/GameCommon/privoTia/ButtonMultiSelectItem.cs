/*
 * Describes one entry of a multi-select control and builds its GUI component on demand.
 * CreateComponent returns a GUITabItem when the item is in layout mode, and otherwise a GUIButton
 * carrying the stored images, mirroring, stretch, text and text layout. The shorter constructors
 * chain down to the eight-argument one with layout mode off; only the constructor taking a bool
 * isSide turns layout mode on.
 */
namespace AssemblyCSharp
{
	using UnityEngine;

	public class ButtonMultiSelectItem : IGUIMultiSelectItem
	{
		private string mId;
		private string mDrawable;
		private string mClickDrawable;
		private string mText;
		private GameFontInfo mInfo;
		private bool mMirror;
		private bool mIsLayout;
		private bool mIsSide;

		public ButtonMultiSelectItem(string id, string drawable, string clickDrawable)
			: this(id, drawable, clickDrawable, null, null)
		{

		}

		public ButtonMultiSelectItem(string id, string drawable, string clickDrawable, string textResource, GameFontInfo info)
			: this(id, drawable, clickDrawable, textResource, info, false)
		{

		}

		/// <summary>
		/// Sets layout mode with no font or mirror flag and leaves Alignment at its default; none
		/// of these is read on the GUITabItem path that this mode selects.
		/// </summary>
		public ButtonMultiSelectItem(string id, string drawable, string clickDrawable, string textResource, bool isSide)
		{
			this.mId = id;
			this.mDrawable = drawable;
			this.mClickDrawable = clickDrawable;
			this.mText = textResource;
			this.mIsLayout = true;
			this.mIsSide = isSide;
		}

		public ButtonMultiSelectItem(string id, string drawable, string clickDrawable, string textResource, GameFontInfo info, bool mirror)
			: this(id, drawable, clickDrawable, textResource, info, mirror, false, false)
		{

		}

		public ButtonMultiSelectItem(string id, string drawable, string clickDrawable, string textResource, GameFontInfo info, bool mirror, bool isLayout, bool isSide)
		{
			this.Alignment = TextAnchor.MiddleLeft;
			this.mText = textResource;
			this.mId = id;
			this.mInfo = info;
			this.mDrawable = drawable;
			this.mMirror = mirror;
			this.mClickDrawable = clickDrawable;
			this.mIsLayout = isLayout;
			this.mIsSide = isSide;
		}

		public string TextLayoutName { get; set; }

		public TextAnchor Alignment { get; set; }

		public bool HorizontalStretch { get; set; }

		/// <summary>
		/// CreateComponent reads these fields on each call, so the change affects only components
		/// built afterwards, not ones already returned.
		/// </summary>
		public void SetDrawables(string drawable, string clickDrawable, bool mirror)
		{
			this.mClickDrawable = clickDrawable;
			this.mDrawable = drawable;
			this.mMirror = mirror;
		}

		/// <summary>
		/// Each call builds a new component. Text is applied only when a text resource was given,
		/// and the text layout only when TextLayoutName was set, since both default to null.
		/// </summary>
		public virtual GUIComponent CreateComponent(PrivotiaApplicationBase app, string name)
		{
			if (mIsLayout)
			{
				GUITabItem layoutButton = new GUITabItem(app, name, this.mIsSide, this.mDrawable, this.mClickDrawable, this.mText);

				return layoutButton;
			}

			GUIButton result = new GUIButton(app, name, this.mDrawable, this.mClickDrawable);

			result.MirrorVertical = this.mMirror;
			result.HorizontalStretch = this.HorizontalStretch;

			if (this.mText != null)
			{
				result.SetTextResources(this.mInfo, this.Alignment, this.mText);
			}

			if (this.TextLayoutName != null)
			{
				result.SetTextLayout(this.TextLayoutName, AppLayoutNames.Unity_Label_Text);
			}

			return result;
		}

		public string Id
		{
			get
			{
				return mId;
			}
		}
	}
}
