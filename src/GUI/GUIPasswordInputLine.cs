/*
 * Lays out a line with a "password" caption on the left and an underlined "changePassword" link on
 * the right. Clicking the link starts the account model's change-password flow. Both children use
 * proportional stretch matchers, and SetFontInfo can replace both fonts after construction.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIPasswordInputLine : GUILayoutPanel
	{
		GUILabel mCaption;
		GUIButton mChangePassword;

		public GUIPasswordInputLine(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Conatiner_Line_Password)
		{
			AddChild(mCaption = new GUILabel(app, AppLayoutNames.Unity_Label_Caption, string.Empty, app.Resources.PasswordInputLineFont));
			mCaption.SetResourceText("password");
			mCaption.Alignment = TextAnchor.MiddleLeft;

			AddChild(mChangePassword = new GUIButton(app, AppLayoutNames.Unity_Label_Change_Password, null));
			
			mCaption.OverrideMatcher = new GameProportionalStrechLayoutMatcher();
			mChangePassword.OverrideMatcher = new GameProportionalStrechLayoutMatcher();

			mChangePassword.SetTextResources(app.Resources.ChangePasswordFont, TextAnchor.MiddleRight, "changePassword");
			mChangePassword.MakeUnderlined();
			
			mChangePassword.OnClick += Click;
		}

		void Click()
		{
			Game.Model.MyAccountModel.StartChangePasswordFlow();
		}

		public void SetFontInfo(GameFontInfo captionFont, GameFontInfo changePasswordFont)
		{
			mCaption.SetFontInfo(captionFont);
			mChangePassword.SetFontInfo(changePasswordFont);
		}
	}
}
