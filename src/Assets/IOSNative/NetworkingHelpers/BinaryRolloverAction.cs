/*
 * Rolls a binary position over into a new option. The constructor takes the new option and the
 * position from the request and asks the game for the rollover amount and percentage, marking the
 * action invalid if any of them is missing. FillPostForm posts the position, option and asset ids
 * with that amount and percentage. When a reply arrives, an updated position is built from the
 * reply, the old position, the new option and the amount. It replaces the old entry in the game's
 * position filter under the id the filter computes, and then the callback runs.
 */
using System;
namespace AssemblyCSharp
{


    public class BinaryRolloverAction : TakePlatformActionBase, IBinaryAction
	{
		AppPlatformBinaryOption mOption;
		AppBinaryPlatformPosition mPosition;
		AppBinaryGame mGame;
		int mPercentage;
		decimal mAmount;
		AppRolloverRequest mRequest;
		Action<AppRolloverRequest> mCallback;
		bool mValid = true;
		public BinaryRolloverAction(AppBinaryGame game,  Action<AppRolloverRequest> callback, AppRolloverRequest request, IPlatformConnection connection)
			:base(connection)
		{
			mCallback = callback;
			mGame = game;
			mRequest = request;
            mOption = mRequest.NewOption as AppPlatformBinaryOption;
			mPosition = mRequest.Position as AppBinaryPlatformPosition;
            // Called before the null check below, so the game receives a null position when the
            // request's position is not a binary one.
            decimal? newAmount = mGame.GetRolloverAmount(mPosition);

             if (mOption == null  || mPosition == null)
            {
                mValid = false;
            }
            if (!newAmount.HasValue)
            {
                mValid = false;
            }else
            {
                mAmount = newAmount.Value;
            }
            decimal? newRolloverPercentage = mGame.RolloverPercentage;
            if (!newRolloverPercentage.HasValue)
            {
                mValid = false;

            }else
            {
                
                    // The int cast truncates toward zero, e.g. 12.9 becomes 12 and -0.5 becomes 0.
                    mPercentage = (int)newRolloverPercentage.Value;
               
                
            }


		}



		public override string FormatUrl (string baseUrl, string toFormat, IPlatformConnection connection)
		{
			return string.Format(toFormat, baseUrl);
		}

		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			form.AddField("positionId", mPosition.id.Value.ToString());
			form.AddField("optionId", mOption.id.Value.ToString());
            form.AddField("assetId", mOption.assetId.Value);
            form.AddField("newAmount", PrivotiaApplicationBase.FormatSimpleDecimal(mAmount));
			form.AddField("percentage", mPercentage);
			
			return true;
		}


		public override IJsonParsable CreateResponseObject ()
		{
			return new AppBinaryRolloverResponse();
		}
		
		
		protected override bool IsDerivedValid {
			get {
				return mValid;
			}
		}
		
		public override string PlatformName {
			get {
				return mOption.GameId;
			}
		}
		
		public override string ActionName {
			get {
				return ActionId;
			}
		}
		public static string ActionId
		{
			get
			{
				return "BinaryRollover";
			}
		}
		
		public override bool ProccessResponse(object result, string errors)
		{
			mRequest.Error = errors;
			AppBinaryRolloverResponse res = result as AppBinaryRolloverResponse;
			mRequest.Response = res;
			// A null or differently typed reply leaves the filter unchanged; the callback still
			// runs with a null Response.
			if (res != null)
			{
				AppBinaryPlatformPosition position = new AppBinaryPlatformPosition(res, mPosition, mOption,
				                                                                   mAmount, Connection.Time.UtcNow);
				string id = mGame.PositionFilter.PositionID(position);
				mGame.PositionFilter.ChangePosition(id, position);

				// Reported only after the position has already been replaced in the filter.
				if (!res.IsValid())
				{
					GameLogger.ReportToServer ("invalid response", res.ValidToString(), 2, true);
				}
			}
			if (mCallback != null)
			{
				mCallback(mRequest);

			}
			// Returns true on every path, whatever the error.
			return true;
		}
        public override bool ForceSecure
        {
            get
            {
                return false;
            }
        }
	}
}
