using UnityEngine;

namespace AssemblyCSharp
{
	// "I accept the terms and conditions": a check box, the text as a link that opens the terms in the browser
	// (the address from the configuration, in the current language), and an error line while the box is cleared.
	public class GUIAcceptTermsLayout : GUILayoutPanel
	{
		private GUIButton mTermsLink;
		private GUILabel mError;

		public GUIButton AccpetTermsCheckBox { get; private set; }

		public GUIAcceptTermsLayout(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Save_Password)
		{
			AddChild(AccpetTermsCheckBox = new GUIButton(app, AppLayoutNames.Unity_Label_Checkbox, app.Resources.SpriteSheetCommon.Unity_Open_account_check_empty.Name, app.Resources.SpriteSheetCommon.Unity_Open_account_check_Full.Name));
			AccpetTermsCheckBox.Toogle(false);
			AddChild(mTermsLink = new GUIButton(app, AppLayoutNames.Unity_Label_Please_Accept));
			mTermsLink.SetTextResources(app.Resources.CreateAccountDialogAcceptTermsFont, TextAnchor.MiddleLeft, "acceptTerms");
			mTermsLink.MakeUnderlined();
			AddChild(mError = new GUILabel(app, AppLayoutNames.Unity_Label_Error, string.Empty, app.Resources.CreateAccountDialogTextFieldErrorFont));
			mError.Alignment = TextAnchor.MiddleLeft;
			AccpetTermsCheckBox.OnClick += CheckClick;
			mTermsLink.OnClick += TermsClick;
		}

		void CheckClick()
		{
			if (AccpetTermsCheckBox.IsToggled)
			{
				Clear();
			}
			else
			{
				mError.SetResourceText("AcceptTermsError");
			}
		}

		void TermsClick()
		{
			string url = Game.Config.GetTermsUrl(Game.Model.Connection.CurrentLanguage ?? "en");
			if (url != null && url.Trim().Length > 0)
			{
				Application.OpenURL(url);
			}
		}

		public void Clear()
		{
			mError.Text = string.Empty;
		}

		public void SetFontInfo(GameFontInfo info, GameFontInfo errorInfo)
		{
			mTermsLink.SetFontInfo(info);
			mError.SetFontInfo(errorInfo);
		}
	}
}
