/*
 * Layout panel with an optional background image, named Fill by default and stretched on both axes
 * unless a constructor or SetBackground says otherwise. When a drawable name is given, the
 * constructors add the background first. SetBackground creates the background later if it is
 * missing, or otherwise just swaps its image and stretch. GetHeight lets scroll lists size the
 * panel from a width while keeping its default proportions.
 */
namespace AssemblyCSharp
{
	using UnityEngine;

	public class GUIBackgroundLayoutPanel : GUILayoutPanel, IScrollListHeight
	{
		protected GUIBackgroundLayoutPanel(
			PrivotiaApplicationBase app,
			string name,
			string layout,
			string backgroundName,
			bool horizStreach,
			bool vertStreach)
			: this(app, name, layout, backgroundName, horizStreach, vertStreach, "Fill")
		{
			
		}

		protected GUIBackgroundLayoutPanel(
			PrivotiaApplicationBase app,
			string name,
			string layout,
			string backgroundName,
			bool horizStreach,
			bool vertStreach,
			string fillName)
			: base(app, name, layout)
		{
			// With a null background name no image is created, and Background stays null until
			// SetBackground is called.
			if (backgroundName != null)
			{
				if (fillName == null)
				{
					fillName = "Fill";
				}

				this.Background = new GUIImage(app, fillName, backgroundName);
				this.Background.HorizontalStretch = horizStreach;
				this.Background.VerticalStretch = vertStreach;
				this.AddChild(this.Background);
			}
		}

		public GUIBackgroundLayoutPanel(
			PrivotiaApplicationBase app,
			string name,
			string layout,
			string backgroundName)
			: this(app, name, layout, backgroundName, true, true)
		{

		}

		public GUIImage Background { get; private set; }

		public void SetBackground(string backgroundName, bool horizStreach, bool vertStreach)
		{
			this.SetBackground(backgroundName, horizStreach, vertStreach, "Fill");
		}

		public void SetBackground(string backgroundName, bool horizStreach, bool vertStreach, string name)
		{
			if (Background == null)
			{
				AddChild(Background = new GUIImage(Game, name, backgroundName));
				BringToBottom(Background);
			}
			else
			{
				// The existing image keeps its child name; the name argument only matters when the
				// image is first created.
				Background.DrawableName = backgroundName;
			}

			Background.HorizontalStretch = horizStreach;
			Background.VerticalStretch = vertStreach;
		}

		public float GetHeight(float width)
		{
			return GameCommon.GetHeightProportionalStrech(width, new Rect(0f, 0f, DefaultSizeX, DefaultSizeY));
		}
	}
}
