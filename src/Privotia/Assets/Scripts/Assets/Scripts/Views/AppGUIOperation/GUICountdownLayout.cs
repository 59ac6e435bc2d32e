/*
 * Builds the bottom panel of a confirmation dialog from a word-wrapped message label, a round
 * loading animation and a countdown label. All three are exposed so that the owning dialog can
 * show, hide and drive each one.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	// The lower part of a confirmation: the time left to cancel, the processing wheel and a message line.
	public class GUICountdownLayout : GUILayoutPanel
	{
		public GUICountdown CountDown { get; private set; }
		public GUILoadingAnimation LoadingAnimation { get; private set; }
		public GUILabel MessageLabel { get; private set; }

		public GUICountdownLayout(PrivotiaApplicationBase app, string name)
			: base(app, name, AppLayoutNames.Unity_Label_Counter)
		{
			AddChild(MessageLabel = new GUILabel(app, AppLayoutNames.Unity_Label_Message, string.Empty, app.Resources.ConfirmationDialogMassageFont));
			// Wrapping lets a long message span several lines when it is shown in place of the
			// dialog's data.
			MessageLabel.WordWrap = true;
			AddChild(LoadingAnimation = new GUILoadingAnimation(app, AppLayoutNames.Unity_Image_ProgressBar, app.Resources.SpriteSheetCommon.Unity_Loader_Round.Name));
			AddChild(CountDown = new GUICountdown(AppLayoutNames.Unity_Label_Time_Counter_Timer, app, app.Resources.ConfirmationDialogCountDownFont));
			CountDown.Alignment = TextAnchor.MiddleCenter;
		}
	}
}
