/*
 * Shows the confirmation popup for taking a position and switches it between four modes, each set
 * up by its own Enter method. Data mode shows an asset row, three cells of position details and
 * approve and cancel buttons. Cancel mode adds a countdown during which the operation can still be
 * called off. Processing mode shows a loading animation and a message, and message mode shows only
 * text. Clicks are passed on as the Approve, Cancel and OperationCancelled events. FillFromData
 * loads what is shown; on missing data it shows an error, and mFillFailed tells the Enter methods
 * to stop.
 */
using UnityEngine;
using System;
using System.Linq;

namespace AssemblyCSharp
{
	public class ConfirmationDialog : GUICaptionDialog, IDataView<AppTakePositionData>, ICancelConfirmationViewInput, IConfirmationViewInput, ICancelConfirmationView, IConfirmationView
	{
		GUIDialogAssetRow mAssetRow;
		GUIHorizontalGrid mHorizontalGrid;
		GUIDialogButtonLayout mButtons;
		GUICountdownLayout mCountDownLayout;
		TakePositionActionBase mPendingAction;
		TakePositionActionBase mAction;
		bool mAllowCancel;
		/// <summary>
		/// Set only by EnterCancelMode and cleared by the other modes; it changes what the approve,
		/// cancel and close buttons do.
		/// </summary>
		bool mCancelMode;
		AppPlatformPositionBase mCurrentPosition;
		/// <summary>
		/// Opened by FillFromData when the data has no position; closeAssetStream ends it and
		/// clears it when the dialog closes.
		/// </summary>
		GameStreamingAsset mAssetStream;
		/// <summary>
		/// Set by the countdown's CountdownEnded event; after that, cancel mode no longer raises
		/// OperationCancelled.
		/// </summary>
		bool mCountDownEndded;
		bool mRunCloseButtonTimer;
		/// <summary>
		/// Time.time value taken by StartCloseButtonTimer; Update compares the elapsed seconds
		/// against mTimeToWaitBeforeButtonAppears.
		/// </summary>
		float mStartTimeToWaitBeforeButtonAppears;
		float mTimeToWaitBeforeButtonAppears = 20;
		bool mIsProcessing;
		/// <summary>
		/// Set by Error so that EnterCancelMode and EnterDataMode return right after FillFromData
		/// instead of overwriting the error message.
		/// </summary>
		bool mFillFailed;

		public event Action OperationCancelled;

		public event Action Approve;

		public event Action Cancel;

		public ConfirmationDialog (PrivotiaApplicationBase app)
			: base (app, AppLayoutNames.Unity_Popup_Confirmation, "confirmation")
		{
			HasFill = true;
		}

		public void Initialize ()
		{
		}

		protected override void Update ()
		{
			base.Update ();
			// Time.time is in seconds, so the close button comes back 20 s after
			// EnterProcessingMode, and only if no other mode has cleared mIsProcessing. The timer
			// fires once either way.
			if (mRunCloseButtonTimer && (Time.time - mStartTimeToWaitBeforeButtonAppears) > mTimeToWaitBeforeButtonAppears) {
				if (mIsProcessing) {
					Caption.CloseButton.Visible = true;
				}
				mRunCloseButtonTimer = false;
			}
		}

		protected override IGameDrawable LoadBackground (bool mirror)
		{
			return null;
		}

		public void SetDataAmount (int amount)
		{
			mHorizontalGrid.ActiveCells = amount;
		}

		public void FillAsset (AppPlatformAssetData asset, GameStreamingAsset stream, DateTime now, string direction)
		{
			mAssetRow.FillFromAsset (asset, stream, now, direction);
		}

		public void FillApprovePoistion (System.Collections.Generic.IEnumerable<AppPresentableData> data)
		{
			mHorizontalGrid.FillData (data);
		}

		public void SetPositionAction (TakePositionActionBase action)
		{
			// Puts the dialog in the data-mode layout for a new action without loading any data,
			// unlike EnterDataMode.
			mCountDownLayout.CountDown.StopCountDown ();
			mCountDownLayout.CountDown.Visible = false;
			mCurrentPosition = null;
			mCancelMode = false;
			mAction = action;
			mButtons.ApproveButton.Visible = true;
			mButtons.CancelButton.Visible = true;
			Caption.CloseButton.Visible = true;

			mHorizontalGrid.Visible = true;
			mAssetRow.Visible = true;

			mCountDownLayout.MessageLabel.Visible = false;
			mCountDownLayout.LoadingAnimation.Visible = false;

		}

		protected override void AddChildren ()
		{
			base.AddChildren ();

			ExitOnOutsideClick = false;

			ListPanel.AddChild (mAssetRow = new GUIDialogAssetRow (Game, AppLayoutNames.Unity_Container_TableTop));

			ListPanel.AddChild (mHorizontalGrid = new GUIHorizontalGrid (Game, AppLayoutNames.Unity_Container_Table));

			ListPanel.AddChild (mCountDownLayout = new GUICountdownLayout (Game, string.Empty));

			ListPanel.AddChild (mButtons = new GUIDialogButtonLayout (Game));

			mCountDownLayout.MessageLabel.Alignment = TextAnchor.MiddleCenter;
			mCountDownLayout.MessageLabel.Visible = false;
			mCountDownLayout.LoadingAnimation.Visible = false;
			mCountDownLayout.CountDown.Visible = false;

			mCountDownLayout.CountDown.StopCountDown ();

			// Ending the countdown only sets a flag; the buttons read it when clicked.
			mCountDownLayout.CountDown.CountdownEnded += CountdownEnd;

			mButtons.ApproveButton.SetTextResources (Game.Resources.ConfirmationDialogFont, TextAnchor.MiddleCenter, "approve");
			mButtons.CancelButton.HorizontalStretch = true;
			mButtons.CancelButton.SetTextResources (Game.Resources.ConfirmationDialogFont, TextAnchor.MiddleCenter, "cancel");
			Caption.SetCaptionTerm ("confirmation");
			mButtons.CancelButton.OnClick += CancelClick;
			// The base class also handles this button and pops the dialog back; this handler only
			// raises events.
			Caption.CloseButton.OnClick += XClick;
			mButtons.ApproveButton.OnClick += ApproveClick;
		}

		public override void SetFill ()
		{
			// The fill band runs from the top of the asset row to the bottom of the grid;
			// GUICaptionDialog.OnLayout reads both values.
			FillStart = mAssetRow.Position.yMin;
			FillEnd = mHorizontalGrid.Position.yMax;
		}

		void CountdownEnd (object sender, EventArgs args)
		{
			mCountDownEndded = true;
		}

		void ApproveClick ()
		{
			// In cancel mode, approve raises no event; it confirms with a success message and
			// closes after 0.5.
			if (!mCancelMode) {
				if (Approve != null)
					Approve ();
			} else {
				MessageAndClose ("successfulOperation", 0.5f);
			}
		}

		void XClick ()
		{
			// Inside the cancel window the close button calls off the operation; in every other
			// case it reports a plain cancel.
			if (mCancelMode && !mCountDownEndded) {
				if (OperationCancelled != null)
					OperationCancelled ();
			} else {
				if (Cancel != null)
					Cancel ();
			}
		}

		void CancelClick ()
		{
			if (mCancelMode) {
				// In cancel mode, once the countdown has ended, the cancel button does nothing.
				if (!mCountDownEndded) {
					if (OperationCancelled != null)
						OperationCancelled ();
				}
			} else {
				if (Cancel != null)
					Cancel ();
			}
		}

		#region implemented abstract members of GUIView

		public override string GUIType {
			get {
				return "Confirmation";
			}
		}

		#endregion

		#region ICancelConfirmationViewInput implementation

		public void EnterCancelMode (AppTakePositionData data)
		{
			FillFromData (data);
			if (mFillFailed)
				return;
			mCancelMode = true;

			mCountDownLayout.LoadingAnimation.Visible = false;

			mButtons.ApproveButton.Visible = true;
			mButtons.CancelButton.Visible = true;
			Caption.CloseButton.Visible = true;

			mHorizontalGrid.Visible = true;
			mAssetRow.Visible = true;

			mCountDownLayout.MessageLabel.Visible = false;
			mCountDownEndded = false;

			// CancelTime is taken as milliseconds by this TimeSpan constructor, so 5000 gives a
			// 5-second countdown.
			mCountDownLayout.CountDown.StartCountDown (new TimeSpan (0, 0, 0, 0, data.CancelTime));
			mCountDownLayout.CountDown.Visible = true;
		}

		#endregion

		#region IConfirmationViewInput implementation

		public void EnterMessageMode (string term)
		{
			mCountDownLayout.CountDown.StopCountDown ();
			mCountDownLayout.CountDown.Visible = false;
			mCancelMode = false;
			mCountDownLayout.LoadingAnimation.Visible = false;
			mButtons.ApproveButton.Visible = false;
			mButtons.CancelButton.Visible = false;
			Caption.CloseButton.Visible = true;

			mHorizontalGrid.Visible = false;
			mAssetRow.Visible = false;

			mCountDownLayout.MessageLabel.Visible = true;

			mCountDownLayout.MessageLabel.SetResourceText (term);
		}

		public void MessageAndClose (string term, float delay)
		{
			// Without fill, the base layout switches to the small popup sprites, and RequestLayout
			// makes that take effect.
			HasFill = false;
			RequestLayout ();
			EnterMessageMode (term);
			PopBack (delay);
			closeAssetStream ();
			// EnterMessageMode shows the close button, so it is hidden again here while the dialog
			// waits to close.
			Caption.CloseButton.Visible = false;
		}

		void closeAssetStream ()
		{
			if (mAssetStream != null) {
				mAssetStream.OnEnd ();
				mAssetStream = null;
			}
		}

		void Error ()
		{
			// Marks the fill as failed and shows the failure text for 2.0 before closing.
			mFillFailed = true;
			MessageAndClose ("errorOperationFailed", 2.0f);
		}

		void FillFromData (AppTakePositionData data)
		{
			mFillFailed = false;
			// Selects the first position tab and the first selected game's name on the main desk.
			// Any exception is ignored, including the one thrown when no game is selected.
			try {
				((PrivotiaApplication)Game).MainScreen.Desk.PositionInfoContainer.Positions.SelectAndInvoke (0);
				((PrivotiaApplication)Game).MainScreen.Desk.PositionInfoContainer.Games.SelectAndInvoke (Game.Model.GameSelectionModel.SelectedGames.FirstOrDefault ().GameName);

			} catch {
				//Do nothing
			}
			var logic = Game.Model.GetGameLogic (data.GameName);

			// Without game logic, an option and an asset nothing can be shown, so the dialog turns
			// into the error message.
			if (logic == null || data.Option == null || data.Asset == null) {
				Error ();
				return;
			}

			var assetData = data.Asset;

			mAssetRow.Visible = true;

			// With an existing position, its rate and taken time fill the asset row. A Direction
			// of 0 shows "call" and any other value shows "put". A position that is not an
			// ISimplePosition hides the row.
			if (data.Position != null) {
				var stream = data.Position as ISimplePosition;
				if (stream != null) {
					mAssetRow.FillFromAsset (assetData, stream.GetRate (), stream.GetTakenTime (),
						((int)data.Direction == 0) ? "call" : "put");
				} else {
					mAssetRow.Visible = false;
				}
			} else {
				// Without a position, a live graph stream is requested for the asset and option.
				// It is started here and kept in mAssetStream so that closing can end it.
				var stream = Game.Model.GraphDataModel.RequestStreamingGraphData (
					             new AppGraphDataRequest (logic.GameName, data.Asset,
						             data.Option, null, null));
				if (stream == null) {
					Error ();
					return;
				}
				mAssetStream = stream;
				stream.OnStart ();
				FillAsset (assetData, stream, Game.Model.Time.UtcNow, ((int)data.Direction == 0) ? "call" : "put");
			}
			// Three cells are enabled for the presentable data built from the take-position data.
			SetDataAmount (3);
			FillApprovePoistion (logic.PresentableDataFromTakePositionData (data));
		}

		public void EnterDataMode (AppTakePositionData data)
		{
			// Stops any pending close-button timer from an earlier processing mode before loading
			// new data.
			mIsProcessing = false;
			mRunCloseButtonTimer = false;
			FillFromData (data);
			if (mFillFailed)
				return;

			mCountDownLayout.CountDown.StopCountDown ();
			mCountDownLayout.CountDown.Visible = false;
			mCurrentPosition = null;
			mCancelMode = false;
			mButtons.ApproveButton.Visible = true;
			mButtons.CancelButton.Visible = true;
			Caption.CloseButton.Visible = true;

			mHorizontalGrid.Visible = true;
			mAssetRow.Visible = true;

			mCountDownLayout.MessageLabel.Visible = false;
			mCountDownLayout.LoadingAnimation.Visible = false;
			mCancelMode = false;
		}

		public void EnterProcessingMode (string term)
		{
			mHorizontalGrid.Visible = true;
			mAssetRow.Visible = true;

			mCountDownLayout.LoadingAnimation.Visible = true;

			mButtons.ApproveButton.Visible = false;
			mButtons.CancelButton.Visible = false;
			Caption.CloseButton.Visible = false;

			mCountDownLayout.CountDown.StopCountDown ();
			mCountDownLayout.CountDown.Visible = false;

			mCountDownLayout.MessageLabel.Visible = true;
			mCountDownLayout.MessageLabel.SetResourceText ("processing");
			// While processing, every button is hidden; the timer lets the close button come back
			// if processing takes too long.
			StartCloseButtonTimer ();
			mIsProcessing = true;
			mCancelMode = false;
		}

		private void StartCloseButtonTimer ()
		{
			mStartTimeToWaitBeforeButtonAppears = Time.time;
			mRunCloseButtonTimer = true;
		}

		public void Open ()
		{
			// Restores the fill layout, which MessageAndClose may have turned off, before showing
			// the popup.
			HasFill = true;
			RequestLayout ();
			Pop ();
		}

		public void Close ()
		{
			// Ends any live asset stream together with hiding the dialog.
			PopBack ();
			closeAssetStream ();
		}

		#endregion
	}
}
