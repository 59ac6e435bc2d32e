/*
 * Runs the rollover dialog for one position. StartRolloverModel opens the view only when the
 * position's game logic implements IRollover and allows a rollover at the current rate. The option
 * chosen on the input is stored; Approve sends an AppRolloverRequest built from it through that
 * game logic, and Cancel closes the view. The result handler shows an error or success message and
 * then closes the dialog.
 */
using AssemblyCSharp;

namespace AssemblyCSharp
{
	public class AppSimpleRolloverModel : AppInnerModelBase
	{
		private IDataView<RolloverDialogData> mView;
		private IOptionInput mInput;
		private IRollover mCurrent;
		private GameLogicBase mCurrentLogic;
		private RolloverDialogData mData;
		private AppRolloverRequest mRequest;
		private AppPlatformOptionBase mOption;
		
		public AppSimpleRolloverModel (AppMainModel mainModel, IDataView<RolloverDialogData> view, IOptionInput input) : base (mainModel)
		{
			mView = view;
			mInput = input;
			input.Approve += Confirm;
			input.Cancel += Cancel;
			input.OptionSelect += OptionSelected;
		}
		
		
		public override void InnerInitialize ()
		{
		}
			
		public void OptionSelected(AppPlatformOptionBase option)
		{
			mOption = option;
		}
		
		public void StartRolloverModel(RolloverDialogData data)
		{
			GameLogger.DebugLog("rollover start");
			// Resetting the option and the request means an earlier selection cannot be confirmed,
			// and a late result from a previous rollover fails RolloverResult's identity check.
			mOption = null;
			mRequest = null;
			mData = data;
			mCurrentLogic = MainModel.GetGameLogic(data.Position.GameId);
			if (mCurrentLogic == null)
			{
				return;
			}
			mCurrent = mCurrentLogic as IRollover;
			if (mCurrent == null)
			{
				return;
			}
			if (!mCurrent.CanRollover(mData.Position, data.CurrentRate))
			{
				return;
			}
			mView.Open();
			mView.EnterDataMode(data);
		}
		
		
		/// <summary>
		/// Results for any request other than the latest are ignored. Errors stay on screen for 2
		/// seconds before closing, success for 0.5.
		/// </summary>
		private void RolloverResult(AppRolloverRequest request)
		{
			if (mRequest != request)
			{
				return;
			}
			
			if (request.Error != null)
			{
				mView.MessageAndClose(request.Error, 2f);
				return;
			}
			
			mView.MessageAndClose("positionRolloverSuccessful", 0.5f);
		}
		
		public void Confirm()
		{
			// Approve without a selected option does nothing, and the dialog stays open.
			if (mOption == null)
			{
				return;
			}
			
			if (mCurrent != null)
			{
				mRequest = new AppRolloverRequest(mData.Position, mOption);
				mView.EnterProcessingMode(string.Empty);
				mCurrent.RollOver(mRequest, RolloverResult);
			}
		}
		
		public void Cancel()
		{
			mView.Close();
		}
	}
}
