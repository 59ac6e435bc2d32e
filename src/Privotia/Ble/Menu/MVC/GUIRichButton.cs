/*
 * Builds a clickable row of an icon and a label, with an invisible full-area button that raises
 * OnClickWithArgs. OnLayout moves the label's left edge to the icon's right edge so the two do not
 * overlap. Toogle forwards the state to the inner button and the label, and swaps the icon between
 * the two drawable names. IsToggled reads its state back from the inner button. MeasureWidth adds
 * the label's text width to the width of the default size at the given height.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIRichButton : GUILayoutPanel, IGUIClickable, IGUIToogleClickable, IWidthMeasurable
	{
		private string mLayoutName;
		private string mDrawableName;
		private string mDrawableNameSelected;
		private GUIButton mAll;

		public event EventHandler OnClickWithArgs; 

		public GUILabel Label { get; set; }

		public GUIImage Image { get; set; }

		public GUIRichButton(PrivotiaApplication app, string layoutName, string drawableName, string drawableNameSelected, string term)
			: base(app, layoutName, layoutName)
		{
			mLayoutName = layoutName;
			mDrawableName = drawableName;
			mDrawableNameSelected = drawableNameSelected;

			AddChild(Label = new GUILabel(app, AppLayoutNames.Unity_Label_Text, string.Empty, app.Resources.PositionInfoOptionsFont));
			Label.SetResourceText(term);
			Label.Alignment = TextAnchor.MiddleLeft;
			
			AddChild(Image = new GUIImage(app, AppLayoutNames.Unity_Image_Icon, drawableName));

			AddChild(mAll = new GUIButton(app, "Fill", null, null));
			mAll.OnClick += OnClick;
		}

		public void SetAlignment(TextAnchor anchor)
		{
			Label.Alignment = anchor;
		}

		private void OnClick()
		{
			// Without subscribers a click does nothing.
			if (OnClickWithArgs != null)
				OnClickWithArgs.Invoke(this, EventArgs.Empty);
		}

		public override void OnLayout(Rect newPosition)
		{
			base.OnLayout(newPosition);

			// Rect is a struct, so it is copied, edited and assigned back.
			Rect laPosition = Label.Position;
			laPosition.xMin = Image.Position.xMax;
			Label.Position = laPosition;
		}

		#region IGUIToogleClickable implementation

		public float MeasureWidth(float height)
		{
			float width = 0;
			width = GameCommon.GetWidthProportionalStrech(height, new Rect(0, 0, DefaultSizeX, DefaultSizeY));
			width += Label.MessureText(Label.Text).x;
			return width;
		}

		public void Toogle(bool toogleState)
		{
			mAll.Toogle(toogleState);
			Label.Selected = toogleState;
			Image.DrawableName = toogleState ? mDrawableName : mDrawableNameSelected;
		}

		public bool IsToggled
		{
			get
			{
				return mAll.IsToggled;
			}
		}

		#endregion
	}
}
