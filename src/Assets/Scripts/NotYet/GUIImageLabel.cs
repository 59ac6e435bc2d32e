/*
 * Builds a composite panel whose children take their rectangles from layout entries. A background
 * image and an optional button both use the "Fill" slot, a text label uses "Label_Data", and one
 * image per drawable name goes in slots "1", "2" and so on. A click on the button is raised again
 * as OnClick, with the panel as sender.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
      public class GUIImageLabel : GUILayoutPanel
      {
      public GUIImageLabel (PrivotiaApplicationBase game, string name, string layout,
				GameFontInfo fontInfo,params string[] drawableNames)
			: this (game, name, layout, game.Resources.FontMain.Name, fontInfo,drawableNames)
		{
		}

            public GUIImageLabel (PrivotiaApplicationBase game, string name, string layout, string FontName,
	                      GameFontInfo fontInfo, params string[] drawableNames)
		: this (game, name, layout, FontName, fontInfo, false, drawableNames)
		{
		}

		/// <summary>
		/// Children are added in drawing order. The panel paints the background first and the
		/// button last, and it gives input to the last-added child first, so the button sits on top
		/// of everything.
		/// </summary>
		public GUIImageLabel (PrivotiaApplicationBase game, string name, string layout, string FontName,
	                      GameFontInfo fontInfo, bool clickable, params string[] drawableNames)
			: base(game, name, layout)
		{
                  mBackground = new GUIImage(game, "Fill", null);
                  mBackground.HorizontalStretch = true;
                  AddChild(mBackground);
			Label = new GUILabel (game, "Label_Data", string.Empty, fontInfo);
			ImageArray = new GUIImage[drawableNames.Length];
			try{
			AddChild (Label);
                  }catch(System.Exception){}
			for (int i = 0; i < drawableNames.Length; i++) {
				// Slot names are one-based, so drawableNames[0] goes to layout entry "1".
				ImageArray[i] = new GUIImage (game, (i+1).ToString(), drawableNames [i]);
				AddChild (ImageArray [i]);
			}
		if(clickable)
		{
			mButton = new GUIButton(Game, "Fill", null);
			this.AddChild(mButton);
			mButton.OnClick += buttonClick;
		}
		}

	public event EventHandler OnClick;

	public GUILabel Label { get; private set; }

	public GUIImage[] ImageArray { get; private set; }

	private void buttonClick()
	{
		if(null != OnClick)OnClick(this, EventArgs.Empty);
	}

            private GUIButton mButton;
            private GUIImage mBackground;

            public bool BackgroundHorizontalStretch
            {
                  get { return mBackground.HorizontalStretch; }
                  set { mBackground.HorizontalStretch = value; }
            }

            public string BackgroundDrawableName
            {
                  get { return mBackground.DrawableName; }
                  set { mBackground.DrawableName = value; }
            }
      }
}
