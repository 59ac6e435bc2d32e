/*
 * Runs a language picker that shows the current language's flag and, on a click anywhere in the
 * panel, toggles a popup scroll list with one entry per available language. Initialize subscribes
 * to the connection and language-model events. Each time the connection initializes, the list is
 * rebuilt, and each entry is tagged with its two-letter code. Picking an entry asks the language
 * model to switch, and a spinner replaces the flag until LanguageSelected reports the new
 * language. That handler restores the flag, adjusts font X1 values for cn/zh on Windows XP, and
 * records the code in lastCode in lowercase.
 */
using System.Collections.Generic;

using UnityEngine;

namespace AssemblyCSharp
{
	public class GUILanguageSelection : GUILayoutPanel, IMVCItem
	{
		GUIImage mFlag;
		GUIImage mArrow;
		GUIButton mAll;
		GUIScrollList mItems;
		GUILoadingAnimation mLoading;
		GameFontSet mXPChineseSet;
		/// <summary>
		/// Holds the previously selected two-letter code in lowercase. It is null until the first
		/// LanguageSelected call.
		/// </summary>
		string lastCode;

		public GUILanguageSelection(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Languages)
		{
			AddChild(mFlag = new GUIImage(app, AppLayoutNames.Unity_Image_Flag, null, true));
			AddChild(mArrow = new GUIImage(app, AppLayoutNames.Unity_Arrow, app.Resources.SpriteSheetCommon.Unity_Flag_Arrow.Name));

			AddChild(mItems = new GUIScrollList(app, AppLayoutNames.Unity_Dropdown));
			mItems.MakePopup(app.Resources.DefultComoboPopup);
			// The list stays hidden until AllClicked pops it.
			mItems.Visible = false;
			mItems.OnItemSelected += ItemClicked;

			mItems.BackgroundDrawable = app.Resources.SpriteSheetCommon.Unity_Field_Regular.Name;
			mItems.Wrap = true;
			AddChild(mAll = new GUIButton(app, "Fill", null));
			mAll.OnClick += AllClicked;

			AddChild(mLoading = new GUILoadingAnimation(Game, "Fill", Game.Resources.SpriteSheetCommon.Unity_Loading_Round_small.Name));
			mLoading.Visible = false;
		}

		public void Initialize()
		{
			// Removing the handlers before adding them makes Initialize repeatable, so a second
			// call still leaves one handler per event rather than two.
			Game.Model.Connection.OnInitialized -= OnInitialized;
			Game.Model.LangaugeModel.LanguageSelected -= LanguageSelected;
			Game.Model.LangaugeModel.LanguageChanging -= LanguageChanging;

			Game.Model.Connection.OnInitialized += OnInitialized;
			Game.Model.LangaugeModel.LanguageSelected += LanguageSelected;
			Game.Model.LangaugeModel.LanguageChanging += LanguageChanging;
		}

		void OnInitialized(object sender, System.EventArgs e)
		{
			// Visibility is re-read from config on every connection initialization, so it can
			// change between reconnects.
			if (!Game.Model.Config.AllowLanguageSelect)
				Visible = false;
			else
				Visible = true;
			
			// Old entries are cleared so that a repeated initialization does not duplicate
			// languages; layout is requested once after all entries are added.
			mItems.Clear(false);

			IEnumerable<AppLanguageInfo> langs = Game.Model.LangaugeModel.AvailableLanguages();

			foreach (AppLanguageInfo language in langs)
			{
				GUILanguageContainer container = new GUILanguageContainer(Game, string.Empty);

				// ItemClicked reads this tag back with ToString to learn which language was
				// picked.
				container.Tag = language.TwoLetterCode;
				container.Flag.DrawableName = language.DrawableName;

				mItems.AddItem(container, false);

				// The comparison is exact and case-sensitive. If no language matches, the flag
				// keeps its previous drawable.
				if (language.TwoLetterCode == Game.Model.LangaugeModel.CurrentLanguage)
				{
					mFlag.DrawableName = language.DrawableName;
				}
			}
			
			mItems.RequestLayout();
		}

		void AllClicked()
		{
			if (mItems.IsPopped)
				mItems.PopBack();
			else
				mItems.Pop();
		}

		void ItemClicked(object sender, GameItemSelectedEventArgs e)
		{
			// Entries without a tag are ignored, and the popup stays open in that case.
			if (e.Item == null || e.Item.Tag == null)
				return;
			string selection = e.Item.Tag.ToString();

			// Reselecting the current language only closes the popup and does not call
			// SetLanguage.
			if (selection != Game.Model.LangaugeModel.CurrentLanguage)
			{
				Game.Model.LangaugeModel.SetLanguage(selection);
			}

			mItems.PopBack();
		}

		void LanguageChanging()
		{
			mFlag.Visible = false;
			mLoading.Visible = true;
		}

		void LanguageSelected(AppLanguageInfo languageInfo)
		{
			mFlag.Visible = true;
			mLoading.Visible = false;
			mFlag.DrawableName = languageInfo.DrawableName;

			// Lowercasing makes "CN" and "ZH" match as well.
			if (languageInfo.TwoLetterCode.ToLower() == "cn" || languageInfo.TwoLetterCode.ToLower() == "zh")
			{
				if (SystemInfo.operatingSystem.Contains("Windows XP"))
				{
					// The X1 values of the three main fonts are overwritten with the Chinese
					// font's X1; this method does not restore them when switching away.
					Game.Resources.FontMain.X1 = Game.Resources.FontMainChinese.X1;
					Game.Resources.FontMainSemiBold.X1 = Game.Resources.FontMainChinese.X1;
					Game.Resources.FontMainBold.X1 = Game.Resources.FontMainChinese.X1;
                }
			}

			// The branch depends on the previous and new codes. Going from "zh" to "en" takes the
			// first branch, and going from null or "en" to "zh" takes the second. On the first
			// call lastCode is null, so the first test fails and the else-if test passes.
			if (lastCode == "cn" || (lastCode == "zh" && languageInfo.TwoLetterCode.ToLower() != "cn" && languageInfo.TwoLetterCode.ToLower() != "zh"))
			{
				List<GameFontInfo> fonts = Game.Resources.GetFontList();

				foreach (GameFontInfo font in fonts)
				{
				}
			}
			else if (lastCode != "cn" && lastCode != "zh")
			{
				if (languageInfo.TwoLetterCode.ToLower() == "cn" || languageInfo.TwoLetterCode.ToLower() == "zh")
				{
					List<GameFontInfo> fonts = Game.Resources.GetFontList();

					foreach (GameFontInfo font in fonts)
					{
					}
				}
			}

			lastCode = languageInfo.TwoLetterCode.ToLower();
		}
	}
}
