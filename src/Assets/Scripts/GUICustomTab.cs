using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// Token: 0x020004C1 RID: 1217
	public abstract class GUICustomTab : GUILayoutPanel
	{
		// Token: 0x170008A7 RID: 2215
		// (get) Token: 0x060030D5 RID: 12501
		protected abstract GUIComponent[] Tabs { get; }

		// Token: 0x060030D6 RID: 12502 RVA: 0x00011160 File Offset: 0x0000F360
		public GUICustomTab(PrivotiaApplicationBase game, string name, string layoutName) : base(game, name, layoutName)
		{
		}

		// Token: 0x060030D7 RID: 12503 RVA: 0x0001118C File Offset: 0x0000F38C
		public void GenerateButton(int i, string drawable, string clickDrawable)
		{
			if (mButtons == null)
			{
				// The array is sized from Tabs on the first call, so i must be below Tabs.Length.
				mButtons = new GUIButton[Tabs.Length];
			}
			// Tag carries the tab index that buttonClick reads back. The name is one-based.
			var guibutton = new GUIButton(Game, "Button_" + (i + 1), drawable, clickDrawable, null)
			{
				Tag = i
			};
			if (mButtons[i] != null)
			{
				mButtons[i].OnClickWithArgs -= new EventHandler(buttonClick);
			}
			guibutton.OnClickWithArgs += new EventHandler(buttonClick);
			mButtons[i] = guibutton;
			AddChild(guibutton);
		}

		// Token: 0x060030D8 RID: 12504 RVA: 0x0010ADC4 File Offset: 0x00108FC4
		public void ShowIndex(int index)
		{
			// Every tab needs a generated button first. An index outside the range hides all tabs.
			for (var i = 0; i < Tabs.Length; i++)
			{
				if (i == index)
				{
					Tabs[i].Visible = true;
					mButtons[i].Toogle(true);
				}
				else
				{
					Tabs[i].Visible = false;
					mButtons[i].Toogle(false);
				}
			}
		}

		// Token: 0x060030D9 RID: 12505 RVA: 0x000111DC File Offset: 0x0000F3DC
		private void buttonClick(object sender, EventArgs args)
		{
			var num = (int)((GUIButton)sender).Tag;
			ShowIndex(num);
		}

		// Token: 0x0400207F RID: 8319
		private GUIButton[] mButtons;
	}
}
