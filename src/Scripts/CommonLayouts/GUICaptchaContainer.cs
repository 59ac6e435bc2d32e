using UnityEngine;

namespace AssemblyCSharp
{
	// The captcha of a form: the picture the server draws for this session (a web image, downloaded anew each time),
	// a button for another picture, the field for the code and its error line.
	public class GUICaptchaContainer : GUIValidationInput
	{
		private GUIImage mImage;
		private GUIButton mRefresh;

		public GUIField CaptchaInput { get; private set; }

		public GUILabel Error { get; private set; }

		public GUICaptchaContainer(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Container_Input_Row)
		{
			AddChild(mImage = new GUIImage(app, AppLayoutNames.Unity_Layout_Input_Row_Caption, null));
			AddChild(CaptchaInput = new GUIField(app, AppLayoutNames.Unity_Input_field, app.Resources.CaptchaContainerFont));
			CaptchaInput.ApplyStyle(app.Styles.UserPopupFieldStyle);
			CaptchaInput.EmptyText = "captcha";
			CaptchaInput.TabIndex = 0;
			AddChild(mRefresh = new GUIButton(app, AppLayoutNames.Unity_Image_Icon, app.Resources.SpriteSheetCommon.Unity_Refresh_captcha.Name));
			AddChild(Error = new GUILabel(app, AppLayoutNames.Unity_Field_Input_Row_Error, string.Empty, app.Resources.CaptchaContainerErrorFont));
			Error.Alignment = TextAnchor.MiddleLeft;
			mRefresh.OnClick += RetriveCaptcha;
		}

		public void RetriveCaptcha()
		{
			CaptchaInput.Text = string.Empty;
			mImage.DrawableName = GamePersistantData.CreateDonwloadDrawableUrl(Game.Model.GetNewCaptcahUrl());
		}

		public void SetError(string term)
		{
			Error.SetResourceText(term);
		}

		public void ClearError()
		{
			Error.Text = string.Empty;
		}

		public void SetFontInfo(GameFontInfo info, GameFontInfo errorInfo)
		{
			CaptchaInput.SetFontInfo(info);
			Error.SetFontInfo(errorInfo);
		}
	}
}
