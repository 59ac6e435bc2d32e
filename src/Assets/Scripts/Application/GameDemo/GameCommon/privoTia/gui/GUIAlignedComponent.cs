/*
 * Base for a labelled form row built on the Unity_Conatiner_Line_Field layout. The constructor
 * adds, in order, a stretched Fill background, a right-aligned word-wrapped caption read from a
 * resource term, a separator image, a clipped error label, and finally the control returned by the
 * subclass's CreateComponent. SetError writes a resource term into the error label.
 */
namespace AssemblyCSharp
{
	using UnityEngine;

	public abstract class GUIAlingedComponent<T> : GUILayoutPanel
		where T : GUIComponent
	{
		public GUIAlingedComponent(
			PrivotiaApplicationBase app,
			string name,
			string captionIdentifier)
			: base(app, name, AppLayoutNames.Unity_Conatiner_Line_Field)
		{
			AddChild(Background = new GUIImage(app, "Fill", null));
			Background.VerticalStretch = true;
			Background.HorizontalStretch = true;

			AddChild(mLabel = new GUILabel(app, AppLayoutNames.Unity_Label_Caption, string.Empty, app.Resources.AlignedComponentFont));
			AddChild(mSeprator = new GUIImage(app, AppLayoutNames.Unity_Image_Sep, app.Resources.SpriteSheetCommon.Unity_Image_Sep.Name));
			AddChild(mError = new GUILabel(app, AppLayoutNames.Unity_Error_Message, string.Empty, app.Resources.GuiAlignedComponentErrorFont));
			mError.TextClip = true;

			this.mLabel.OverrideMatcher = new GameProportionalStrechLayoutMatcher();
			this.mLabel.Alignment = TextAnchor.MiddleRight;
			this.mLabel.WordWrap = true;
			this.mLabel.SetResourceText(captionIdentifier);

			// CreateComponent is called from this base constructor, so a subclass override runs
			// before the subclass constructor body and cannot rely on anything that body sets.
			AddChild(InnerComponent = CreateComponent(AppLayoutNames.Unity_Image_Field));
			InnerComponent.OverrideMatcher = new GameProportionalStrechLayoutMatcher();
		}

		public GUILabel mLabel { get; private set; }

		public GUIImage mSeprator { get; private set; }

		public GUILabel mError { get; private set; }

		public GUIImage Background { get; private set; }

		public abstract T CreateComponent(string name);

		public void SetError(string term)
		{
			this.mError.SetResourceText(term);
		}

		public T InnerComponent { get; private set; }
	}
}
