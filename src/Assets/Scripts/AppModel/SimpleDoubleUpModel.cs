/*
 * Drives a double-up dialog. StartDoubleUp resolves the game logic for the position and opens the
 * view only when that logic implements IDoubleup and CanDoubleUp agrees, and Approve sends a
 * request whose callback shows the outcome. The input events are wired once in the constructor for
 * the model's lifetime.
 */
namespace AssemblyCSharp
{
	public class SimpleDoubleUpModel: AppInnerModelBase
	{
		IDataView<DoubleUpDialogData> mView;
		IDataViewInput mInput;

		DoubleUpDialogData mData;
		AppDoubleUpRequest mRequest;
		IDoubleup mDoubleUp;
		GameLogicBase mLogic;

		public SimpleDoubleUpModel(AppMainModel mainModel, IDataView<DoubleUpDialogData> view, IDataViewInput input)
			: base(mainModel)
		{
			mView = view;
			mInput = input;

			mInput.Approve += Approve;
			mInput.Cancel += Cancel;
		}

		void ResolveDoubleUp()
		{
			// Keeps mLogic and mDoubleUp either both set or both null.
			if (mData == null)
			{
				mDoubleUp = null;
				mLogic = null;
				return;
			}

			mLogic = MainModel.GetGameLogic(mData.Position.GameId);
			if (mLogic == null)
			{
				mDoubleUp = null;
				return;
			}

			mDoubleUp = mLogic as IDoubleup;
			if (mDoubleUp == null)
			{
				mLogic = null;
				return;
			}
		}

		void DoubleUpCallback(AppDoubleUpRequest request)
		{
			// Ignores callbacks for a request replaced by a later StartDoubleUp or Approve.
			if (!object.ReferenceEquals(request, mRequest))
			{
				return;
			}

			if (mRequest.Errors != null)
			{
				mView.MessageAndClose(mRequest.Errors, 2);
			}
			else
			{
				mView.MessageAndClose("successfulOperation", 0.5f);
			}
		}

		void Approve()
		{
			if (mDoubleUp != null)
			{
				mRequest = new AppDoubleUpRequest(mData.Position);
				mDoubleUp.DoubleUp(mRequest, DoubleUpCallback);
				mView.EnterProcessingMode("processing");
			}
		}

		void Cancel()
		{
			mView.Close();
		}

		public void StartDoubleUp(DoubleUpDialogData data)
		{
			mRequest = null;

			mData = data;
			ResolveDoubleUp();

			// A null mDoubleUp short-circuits the check before data.Position is read.
			if (mDoubleUp == null || mDoubleUp.CanDoubleUp(data.Position, data.CurrentRate) == false)
			{
				return;
			}

			mView.Open();
			mView.EnterDataMode(data);
		}

		public override void InnerInitialize ()
		{}
	}
}
