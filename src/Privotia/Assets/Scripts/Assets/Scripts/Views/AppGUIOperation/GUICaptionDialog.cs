/*
 * Base for captioned popups that paints its own background from up to three stretched images
 * behind the children. After each layout, the subclass's SetFill gives the vertical band to fill.
 * With HasFill set, the large sprite set draws a top, a middle fill and a bottom piece. Without
 * it, the small set splits only at the caption. The caption's close button pops the dialog back
 * when it is fully shown.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public abstract class GUICaptionDialog : GUITablePopupBase
	{

		string mCaptionTerm;
		protected GUIImage GradientStart;
		GUIImage mFill;
		protected GUIImage GradientContinue;

		public GUIDialogCaptionLayout Caption{ get; private set; }

		public bool HasFill { get; set; }

		public float FillStart { get; set; }

		public float FillEnd { get; set; }

		public abstract void SetFill ();


		public GUICaptionDialog (PrivotiaApplicationBase app,
		                         string name,
		                         string captionTerm)
			: base (app, AppLayoutNames.Unity_Popup_Confirmation, app.Resources.DefultPopup, false)
		{
			ExitOnOutsideClick = false;
			mCaptionTerm = captionTerm;
			Caption.SetCaptionTerm (mCaptionTerm);
		}

		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			// SetFill runs after the base layout so that subclasses can read their children's new
			// positions.
			SetFill ();
			if (HasFill) {
				GradientStart.DrawableName = Game.Resources.SpriteSheetCommon.Unity_PopupBIG_Top.Name;
				mFill.DrawableName = Game.Resources.SpriteSheetCommon.Unity_PopupBIG_middle.Name;
				GradientContinue.DrawableName = Game.Resources.SpriteSheetCommon.Unity_PopupBIG_bottom.Name;

				mFill.Visible = true;

				var startPos = Position;
				// The top piece keeps the dialog's origin and takes FillStart as its height.
				startPos.height = FillStart;
				GradientStart.Position = startPos;

				var fillPos = Position;
				// Setting y moves the rect and setting yMax then sets its height: with FillStart
				// 120 and FillEnd 400 the middle covers 120 to 400, a height of 280.
				fillPos.y = FillStart;
				fillPos.yMax = FillEnd;
				mFill.Position = fillPos;


				var continuePos = Position;
				continuePos.y = FillEnd;
				// The bottom piece runs from FillEnd to the bottom of the list panel.
				continuePos.yMax = ListPanel.Position.yMax;
				GradientContinue.Position = continuePos;
			} else {
				GradientStart.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Popup_Top.Name;
				GradientContinue.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Popup_bottom.Name;

				mFill.Visible = false;

				var startPos = Position;
				// Without fill, the top sprite covers exactly the caption's height and the bottom
				// sprite covers the rest of the dialog.
				startPos.height = Caption.Position.height;
				GradientStart.Position = startPos;

				var continuePos = Position;
				continuePos.y = Caption.Position.yMax;
				continuePos.yMax = Position.yMax;
				GradientContinue.Position = continuePos;
			}
		}

		protected override void Update ()
		{
			base.Update ();
			GradientStart.DoUpdate ();
			mFill.DoUpdate ();
			GradientContinue.DoUpdate ();
		}

		protected override void OnGUI ()
		{
			base.OnGUI ();
		}

		#region implemented abstract members of GUIView

		protected override void DoWindow (int id)
		{
			// The background images are drawn before the children, so IMGUI paints the children on
			// top of them.
			GradientStart.DoGUI ();
			mFill.DoGUI ();
			GradientContinue.DoGUI ();
			base.DoWindow (id);
		}

		protected override IGameDrawable LoadBackground (bool mirror)
		{
			return null;
		}

		protected override void AddChildren ()
		{
			GradientStart = new GUIImage (Game, string.Empty, Game.Resources.SpriteSheetCommon.Unity_PopupBIG_Top.Name);
			mFill = new GUIImage (Game, string.Empty, Game.Resources.SpriteSheetCommon.Unity_PopupBIG_middle.Name);
			GradientContinue = new GUIImage (Game, string.Empty, Game.Resources.SpriteSheetCommon.Unity_PopupBIG_bottom.Name);
			GradientStart.VerticalStretch = true;
			GradientStart.HorizontalStretch = true;
			mFill.VerticalStretch = true;
			mFill.HorizontalStretch = true;
			GradientContinue.VerticalStretch = true;
			GradientContinue.HorizontalStretch = true;

			ListPanel.AddChild (Caption = new GUIDialogCaptionLayout (Game, null));
			Caption.CloseButton.OnClick += closeButtonClick;
			Caption.SetFontInfo (Game.Resources.ConfirmationDialogCaptionFont);

		}

		void closeButtonClick ()
		{
			// Ignores clicks while the dialog is not popped or is still popping.
			if (IsPopped && !IsPopping) {
				PopBack ();
			}

		}

		#endregion
	}
}
