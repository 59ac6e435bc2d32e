/*
 * Runs the take-position dialog. StartTakePosition binds the view, looks up the game logic, and
 * either waits for the user or calls Confirm at once. Confirm stamps TakeTime and hands the data
 * to the game, and OnPositionResult then chooses between final approval and a timed cancel window.
 * mData marks the live request, and each callback compares against it by reference, so clearing it
 * in Cancel, OperationCancelled or Done makes late callbacks return early.
 */
using System;

namespace AssemblyCSharp
{
	public class AppTakePositionConfirmation : AppCancelConfirmationModelBase
	{
		public delegate void OnPositionFinallyApprovedHandler(object sender, TakePositionEventArgs args);
		public event OnPositionFinallyApprovedHandler OnPositionFinallyApproved;
		public event OnPositionFinallyApprovedHandler OnPositionTaken;

		AppTakePositionData		mData;
		GameLogicBase			mGame;
		bool						mOperationCancelled;

		public AppTakePositionConfirmation(AppMainModel mainModel)
			: base(mainModel)
		{
		}

		public override void InnerInitialize()
		{
		}

		public void StartTakePosition(AppTakePositionData data, ICancelConfirmationView view, ICancelConfirmationViewInput input, string productName)
		{
			Set(view, input);

			mView.Open();

			mData = data;
			mGame = MainModel.GetGameLogic(data.GameName);
			mOperationCancelled = false;

			if (mGame == null)
			{
				GameLogger.ErrorLog("take position error");
				mView.MessageAndClose("errorOperationFailed", 2);
			}
			else
			{
				mView.EnterDataMode(data);

				// When the game needs no pre-confirmation, the request is sent at once without
				// waiting for the user.
				if (MainModel.Config.PreConfirmation(mGame.GameName) == false)
				{
					Confirm();
				}
			}

			// This runs even if the game lookup failed, and the direction is sent as "call" or
			// "put".
			if (productName != null && productName.Length > 0 && MainModel.Config.AvoidPreClickPost == false)
			{
				MainModel.Connection.SendClick(productName, data.Direction == GamePositionDirection.Call ? "call" : "put", data.Asset.id.Value, data.Option.GetId());
			}
		}

		public void OnPositionResult(AppTakePositionData data)
		{
			if (!object.ReferenceEquals(data, mData))
			{
				return;
			}

			if (data.Errors != null)
			{
				if (data.Errors.Trim().Length > 0)
				{
					mView.MessageAndClose(data.Errors, 2);
				}
				else
				{
					mView.MessageAndClose("errorNetworkError", 2);
				}
			}
			else
			{
				if (data.Position != null)
				{
					ISimplePosition position = data.Position as ISimplePosition;
					if (position != null)
					{
						if (position.IsValid() == false)
						{
							mView.MessageAndClose("errorNetworkError", 2);
							return;
						}
					}
				}
				else
				{
					mView.MessageAndClose("errorNetworkError", 2);
					return;
				}

				// Measures the time since Confirm stamped TakeTime; e.g. a result arriving 3.2 s
				// later with PositionNoCancelTime 2 skips the cancel window and is approved at
				// once.
				double totalSeconds = (DateTime.UtcNow - data.TakeTime).TotalSeconds;
				bool cancelAvailable = !mGame.AbuseCancel;

				if (MainModel.Config.DisableTakePositionCancel)
				{
					cancelAvailable = false;
				}

				if (cancelAvailable == false || totalSeconds > MainModel.Config.PositionNoCancelTime)
				{
					if (OnPositionFinallyApproved != null)
					{
						OnPositionFinallyApproved(this, new TakePositionEventArgs(mData));
					}

					mView.MessageAndClose("successfulOperation", 0.5f);
				}
				else
				{
					// The config value is scaled by 1000 and stored in CancelTime; e.g. 5 gives
					// 5000, the same value passed to SchedualAction for Done.
					int countdown = MainModel.Config.ConfirmationCountDownTime * 1000;

					data.CancelTime = countdown;

					ICancelConfirmationView view = (ICancelConfirmationView)mView;
					view.EnterCancelMode(mData);
					MainModel.SchedualAction(countdown, Done, mData);

					if (OnPositionTaken != null)
					{
						OnPositionTaken(this, new TakePositionEventArgs(mData));
					}
				}
			}
		}

		void Done(object data)
		{
			// A cancel or a new request clears or replaces mData, so a stale timer returns here
			// without approving.
			if (!object.ReferenceEquals(data, mData))
			{
				return;
			}

			if (mOperationCancelled == false)
			{
				if (OnPositionFinallyApproved != null)
				{
					OnPositionFinallyApproved(this, new TakePositionEventArgs(mData));
				}

				mView.MessageAndClose("successfulOperation", 0.5f);
			}

			mData = null;
		}

		public override void Confirm()
		{
			mView.EnterProcessingMode("processing");

			mData.TakeTime = DateTime.UtcNow;

			mGame.TakePosition(mData, this);
		}

		public override void Cancel()
		{
			mData = null;
			mView.Close();
		}

		public override void OperationCancelled()
		{
			// The flag is set before mData is cleared, so a pending Done cannot approve this
			// request.
			mOperationCancelled = true;

			mGame.CancelPosition(mData, this);

			mData = null;

			mView.MessageAndClose("canceled", 2);
		}
	}
}
