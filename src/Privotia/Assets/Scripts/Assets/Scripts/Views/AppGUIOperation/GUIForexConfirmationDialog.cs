/*
 * Runs the forex confirmation as a set of modes. Data mode shows the asset row, the deal table and
 * the buttons. Processing mode shows the wheel and a message and hides the X. Cancel mode refills
 * the data and starts a countdown. Message mode shows only a term. Every mode ends up in
 * ShowParts, which stops and hides the countdown, so only cancel mode runs one. Approve and cancel
 * clicks, including the caption X, raise different events depending on mCancelMode.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	// The forex take-position confirmation (after ConfirmationDialog): the asset at the rate the user clicked, buy or
	// sell, the game's table of the deal, then processing, the time left to cancel, and the result.
	public class GUIForexConfirmationDialog : GUICaptionDialog, ICancelConfirmationView, ICancelConfirmationViewInput
	{
		GUIDialogAssetRow mAssetRow;
		GUIHorizontalGrid mGrid;
		GUICountdownLayout mCountDownLayout;
		GUIDialogButtonLayout mButtons;
		/// <summary>
		/// True only from EnterCancelMode until another mode is entered; it changes what the
		/// approve and cancel clicks do.
		/// </summary>
		bool mCancelMode;
		/// <summary>
		/// Set by the countdown's end event; once it is set, cancel no longer raises
		/// OperationCancelled.
		/// </summary>
		bool mCountDownEnded;

		public event Action OperationCancelled;

		public event Action Approve;

		public event Action Cancel;

		public GUIForexConfirmationDialog(PrivotiaApplicationBase app)
			: base(app, AppLayoutNames.Unity_Popup_Confirmation, "confirmation")
		{
			HasFill = true;
		}

		public void Initialize()
		{
		}

		protected override void AddChildren()
		{
			base.AddChildren();

			ListPanel.AddChild(mAssetRow = new GUIDialogAssetRow(Game, AppLayoutNames.Unity_Container_TableTop));
			ListPanel.AddChild(mGrid = new GUIHorizontalGrid(Game, AppLayoutNames.Unity_Container_Table));
			ListPanel.AddChild(mCountDownLayout = new GUICountdownLayout(Game, string.Empty));
			ListPanel.AddChild(mButtons = new GUIDialogButtonLayout(Game));

			mCountDownLayout.MessageLabel.Alignment = TextAnchor.MiddleCenter;
			mCountDownLayout.CountDown.CountdownEnded += CountdownEnd;

			mButtons.ApproveButton.SetTextResources(Game.Resources.ConfirmationDialogFont, TextAnchor.MiddleCenter, "approve");
			mButtons.CancelButton.SetTextResources(Game.Resources.ConfirmationDialogFont, TextAnchor.MiddleCenter, "cancel");
			mButtons.ApproveButton.OnClick += ApproveClick;
			mButtons.CancelButton.OnClick += CancelClick;
			Caption.CloseButton.OnClick += CancelClick;
			ShowParts(true, false, false, null);
		}

		public override void SetFill()
		{
			FillStart = mAssetRow.Position.yMin;
			FillEnd = mGrid.Position.yMax;
		}

		public override string GUIType
		{
			get { return "ForexConfirmation"; }
		}

		// data: the asset row and table, with or without the buttons; message: a term in place of everything
		private void ShowParts(bool data, bool buttons, bool processing, string message)
		{
			mAssetRow.Visible = data;
			mGrid.Visible = data;
			mButtons.Visible = buttons;
			mCountDownLayout.LoadingAnimation.Visible = processing;
			mCountDownLayout.MessageLabel.Visible = message != null;
			if (message != null)
			{
				mCountDownLayout.MessageLabel.SetResourceText(message);
			}
			// Because every mode calls this, leaving cancel mode stops a countdown that is still
			// running.
			mCountDownLayout.CountDown.StopCountDown();
			mCountDownLayout.CountDown.Visible = false;
		}

		private bool FillFromData(AppTakePositionData data)
		{
			var logic = Game.Model.GetGameLogic(data.GameName);
			if (logic == null || data.Asset == null)
			{
				// Without a game logic or an asset the table cannot be built, so a failure message
				// shows and the dialog closes after two seconds. A false return makes the callers
				// skip their mode switch.
				MessageAndClose("errorOperationFailed", 2.0f);
				return false;
			}
			// Call shows as buy and anything else as sell, which the asset row maps to the up or
			// down arrow.
			string direction = data.Direction == GamePositionDirection.Call ? "buy" : "sell";
			// A position already taken supplies its own rate and time. Otherwise the clicked rate
			// comes from the second AdditionalData entry, or 0 when that entry is absent or is not
			// a decimal, and the time is now.
			var taken = data.Position as ISimplePosition;
			if (taken != null)
			{
				mAssetRow.FillFromAsset(data.Asset, taken.GetRate(), taken.GetTakenTime(), direction);
			}
			else
			{
				decimal rate = 0;
				if (data.AdditionalData != null && data.AdditionalData.Length > 1 && data.AdditionalData[1] is decimal)
				{
					rate = (decimal)data.AdditionalData[1];
				}
				mAssetRow.FillFromAsset(data.Asset, rate, Game.Model.Time.UtcNow, direction);
			}
			mGrid.FillData(logic.PresentableDataFromTakePositionData(data));
			return true;
		}

		public void EnterDataMode(AppTakePositionData data)
		{
			mCancelMode = false;
			if (!FillFromData(data))
			{
				return;
			}
			ShowParts(true, true, false, null);
			Caption.CloseButton.Visible = true;
		}

		public void EnterProcessingMode(string term)
		{
			mCancelMode = false;
			ShowParts(true, false, true, term);
			Caption.CloseButton.Visible = false;
		}

		public void EnterCancelMode(AppTakePositionData data)
		{
			if (!FillFromData(data))
			{
				return;
			}
			mCancelMode = true;
			mCountDownEnded = false;
			ShowParts(true, true, false, null);
			mButtons.ApproveButton.Visible = true;
			// CancelTime is read as milliseconds, so 5000 gives a five-second countdown.
			mCountDownLayout.CountDown.StartCountDown(new TimeSpan(0, 0, 0, 0, data.CancelTime));
			mCountDownLayout.CountDown.Visible = true;
			Caption.CloseButton.Visible = true;
		}

		public void EnterMessageMode(string term)
		{
			mCancelMode = false;
			ShowParts(false, false, false, term);
			Caption.CloseButton.Visible = true;
		}

		public void MessageAndClose(string term, float delay)
		{
			// The fill is turned off because the data rows are about to be hidden; Open turns it
			// back on.
			HasFill = false;
			RequestLayout();
			EnterMessageMode(term);
			// The X that EnterMessageMode shows is hidden again, because PopBack closes the dialog
			// by itself after the delay.
			Caption.CloseButton.Visible = false;
			PopBack(delay);
		}

		void CountdownEnd(object sender, EventArgs args)
		{
			mCountDownEnded = true;
		}

		void ApproveClick()
		{
			if (mCancelMode)
			{
				// In cancel mode, approve raises no event; it only shows success and closes after
				// half a second.
				MessageAndClose("successfulOperation", 0.5f);
			}
			else if (Approve != null)
			{
				Approve();
			}
		}

		// in cancel mode, cancel undoes the position while the countdown runs; otherwise it drops the deal
		void CancelClick()
		{
			if (mCancelMode)
			{
				if (!mCountDownEnded && OperationCancelled != null)
				{
					OperationCancelled();
				}
			}
			else if (Cancel != null)
			{
				Cancel();
			}
		}

		public void Open()
		{
			HasFill = true;
			RequestLayout();
			Pop();
		}

		public void Close()
		{
			PopBack();
		}
	}
}
