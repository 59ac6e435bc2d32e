/*
 * One panel holds three labels and a loading wheel and shows one group at a time. Each public
 * Enter method sets the text it needs by resource term, then EnterMode switches visibility, so the
 * last call decides what is seen. The constructor starts with everything hidden until one of them
 * runs.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	// The text part of a dialog: a caption with its description, or a message alone, or the processing wheel.
	public class GUIDialogDescriptionLayout : GUILayoutPanel
	{
		private GUILabel mCaption;
		private GUILabel mDescription;
		private GUILabel mMessage;
		private GUILoadingAnimation mLoadingAnimation;

		public GUIDialogDescriptionLayout(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Label_Desc)
		{
			AddChild(mCaption = new GUILabel(app, AppLayoutNames.Unity_Label_Caption, string.Empty, app.Resources.DialogDescriptionLayoutCaptionFont));
			AddChild(mDescription = new GUILabel(app, AppLayoutNames.Unity_Label_Text, string.Empty, app.Resources.DialogDescriptionLayoutFont));
			AddChild(mMessage = new GUILabel(app, AppLayoutNames.Unity_Label_Message, string.Empty, app.Resources.DialogDescriptionLayoutMassageFont));
			AddChild(mLoadingAnimation = new GUILoadingAnimation(app, AppLayoutNames.Unity_Image_ProgressBar, app.Resources.SpriteSheetCommon.Unity_Loader_Round.Name));
			mCaption.Alignment = TextAnchor.MiddleCenter;
			mDescription.Alignment = TextAnchor.MiddleCenter;
			mDescription.WordWrap = true;
			mMessage.Alignment = TextAnchor.MiddleCenter;
			mMessage.WordWrap = true;
			EnterMode(false, false, false);
		}

		public void EnterDescriptionMode(string captionTerm, string descriptionTerm)
		{
			mCaption.SetResourceText(captionTerm);
			mDescription.SetResourceText(descriptionTerm);
			EnterMode(true, false, false);
		}

		public void EnterMessageMode(string term)
		{
			mMessage.SetResourceText(term);
			EnterMode(false, true, false);
		}

		/// <summary>
		/// Texts set earlier are kept, only hidden, and the wheel shows alone.
		/// </summary>
		public void EnterProcessingMode()
		{
			EnterMode(false, false, true);
		}

		private void EnterMode(bool description, bool message, bool processing)
		{
			// Caption and description always share one flag. The three flags are independent, so
			// passing more than one true would show several groups, which none of the public
			// methods does.
			mCaption.Visible = description;
			mDescription.Visible = description;
			mMessage.Visible = message;
			mLoadingAnimation.Visible = processing;
		}
	}
}
