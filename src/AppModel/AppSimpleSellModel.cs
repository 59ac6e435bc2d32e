/*
 * Runs the sell dialog. StartSellModel resolves the position's game logic as IPriceSellable, opens
 * the view if selling is allowed and requests a price. A received price puts the view in data mode
 * and schedules DataInvalid after Config.SellReloadtime; if that same price request is still
 * current, DataInvalid drops the quote and switches the view to reload mode. Approve sells at the
 * stored price and Reload fetches a new one. Each callback compares its request with the latest
 * stored one, so answers to superseded requests are ignored.
 */
using AssemblyCSharp;

namespace AssemblyCSharp
{
	public class AppSimpleSellModel : AppInnerModelBase
	{
		private IReloadableDataView<SellDialogModelData> mView;
		private IReloadableDataViewInput mInput;
		private SellDialogModelData mCurrent;
		private AppPlatformPriceRequest mPriceRequest;
		private AppPlatformSellRequest mSellRequest;
		private string mCurrentGame;
		private IPriceSellable mSellable;
		private GameLogicBase mLogic;
		private bool mDataMode;
		
		public AppSimpleSellModel (AppMainModel mainModel, IReloadableDataView<SellDialogModelData> view, IReloadableDataViewInput input) : base (mainModel)
		{
			mView = view;
			mInput = input;
		}
		
		public override void InnerInitialize ()
		{
			mInput.Approve += approve;
			mInput.Reload += reload;
		}
		
		
		/// <summary>
		/// mSellable is cleared first, so a game whose logic is not IPriceSellable leaves it null
		/// and approve and reload do nothing.
		/// </summary>
		void ResolveSellable()
		{
			mSellable = null;
			if (mCurrentGame == null)
			{
				return;
			}
			
			var gameLogic = MainModel.GetGameLogic(mCurrentGame);
			mLogic = gameLogic;
			
			if (gameLogic == null)
			{
				return;
			}
			
			mSellable = gameLogic as IPriceSellable;
		}
		
		public void StartSellModel(SellDialogModelData data)
		{
			// Clearing the price request makes PriceRecived ignore any quote still in flight from
			// a previous session.
			mPriceRequest = null;
			mDataMode = false;
			
			mCurrentGame = data.Option.GameId;

			ResolveSellable();
			if (mLogic == null)
			{
				return;
			}
			
			if (mSellable == null)
			{
				return;
			}
			
			if (!mSellable.CanSell(data.Position, data.CurrentRate))
			{
				return;	
			}
			
			// mCurrent is replaced only after every check passes, so a refused start keeps the
			// previous data.
			mCurrent = data;
			mView.Open();
			reload();
		}
		
		void PriceRecived(AppPlatformPriceRequest request)
		{
			if (mPriceRequest != request)
			{
				return;
			}
			
			mDataMode = false;
			
			if (request.Errors != null)
			{
				mView.MessageAndClose(request.Errors, 2f);
				return;
			}
			
			// A response that fails IsValid closes the dialog with a generic network error after 2
			// seconds.
			if (!request.Response.IsValid())
			{
				mView.MessageAndClose("errorNetworkError", 2f);
				return;
			}
			
			var response = request.Response;
			
			if (mCurrent != null)
			{
				mCurrent.Price = response;
			}
				
			mDataMode = true;
			mView.EnterDataMode(mCurrent);
			// The request is passed as timer state so that DataInvalid can tell, when the timer
			// fires, whether this quote is still the current one.
			MainModel.SchedualAction(
                MainModel.Config.SellReloadtime,
                DataInvalid,
                mPriceRequest);
		}
		
		void SellResult(AppPlatformSellRequest request)
		{
			if (mSellRequest != request)
			{
				return;
			}
			
			mDataMode = false;
			
			if (request.Error != null)
			{
				mView.MessageAndClose(request.Error, 2f);
			}
			else
			{
				mView.MessageAndClose("positionSold", 0.5f);
			}
		}
		
		void DataInvalid(object state)
		{
			// A later reload replaces mPriceRequest and approve clears it, so a stale timer finds
			// a different reference and does nothing.
			if (!ReferenceEquals(mPriceRequest, state))
			{
				return;
			}
			
			if (mDataMode)
			{
				mPriceRequest = null;
				mDataMode = false;
				mView.EnterReloadMode (null);
			}
		}
		
		void approve()
		{
			if (mSellable != null)
			{
				if (mCurrent.Price == null)
				{
					return;
				}
				
				var request = new AppPlatformSellRequest(mCurrent.Option, mCurrent.Position, mCurrent.Price);
				mSellRequest = request;
				mView.EnterProcessingMode("processing");
				mSellable.Sell(request, SellResult);
				// Clearing the price request after sending makes the pending DataInvalid timer a
				// no-op, so the view is not switched to reload mode while the sale is processing.
				mPriceRequest = null;
			} 
		}
		
		void reload()
		{
			if (mSellable != null)
			{
				var request = new AppPlatformPriceRequest(mCurrent.Option, mCurrent.Position);
				mPriceRequest = request;
				mSellable.GetPrice(request, PriceRecived);
				// Data mode stays off while the quote is pending, so the view shows processing
				// until PriceRecived answers.
				mDataMode = false;
				mView.EnterProcessingMode("processing");
			}
		}
		
		void cancel()
		{
			mView.Close();
		}
	}
}
