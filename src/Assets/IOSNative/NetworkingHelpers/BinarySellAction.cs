/*
 * Sells a binary position at a previously quoted payout. The constructor casts the request's
 * option, position and price to the binary types and marks the action invalid when any checked
 * value is empty. FillPostForm posts the amount, the asset, position and option ids, and the
 * payout, expiry rate and payout id. The reply is parsed into an EmptyJsonObject, so only the
 * error string matters: with no error the position is removed from the game's position filter by
 * its id, and then the callback gets the request with Error set.
 */
using System;

namespace AssemblyCSharp
{
    public class BinarySellAction : TakePlatformActionBase, IBinaryAction
    {
		AppPlatformBinaryOption mOption;
		AppBinaryPlatformPosition mPosition;
		AppBinaryBMOGetPriceResponse mPayout;
		AppPlatformSellRequest mRequst;
		AppBinaryGame mGame;
		Action<AppPlatformSellRequest> mCallback;
		bool mValid = true;
		public BinarySellAction(AppBinaryGame game, AppPlatformSellRequest request, Action<AppPlatformSellRequest> callback, IPlatformConnection connection)
			:base(connection)
		{
			mGame = game;
			mOption = (AppPlatformBinaryOption)request.Option;
			mPosition = (AppBinaryPlatformPosition)request.Position;
			// The price must be the AppBinaryBMOGetPriceResponse returned by the price request;
			// any other type throws here.
			mPayout = (AppBinaryBMOGetPriceResponse)request.Price;
			mCallback = callback;
			mRequst = request;
			
			if (! mPosition.amount.HasValue || !mPayout.expiryRate.HasValue || !mPayout.payout.HasValue || !mPayout.payoutId.HasValue ||
				!mOption.assetId.HasValue || !mOption.id.HasValue)
			{
				// IsDerivedValid reports this flag.
				mValid = false;			
            }
        }

        public override string FormatUrl(string baseUrl, string toFormat, IPlatformConnection connection)
        {
            return string.Format(toFormat, baseUrl);

        }

        public override bool FillPostForm(HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
        {
            form.AddField("amountParam", PrivotiaApplicationBase.FormatSimpleDecimal( mPosition.amount.Value));
            form.AddField("assetIdParam", mOption.assetId.Value);
			form.AddField("positionIdParam", mPosition.id.Value.ToString());
			form.AddField("optionIdParam", mOption.id.Value.ToString());
            form.AddField("payoutParam", PrivotiaApplicationBase.FormatSimpleDecimal( mPayout.payout.Value));
            form.AddField("expiryRateParam", PrivotiaApplicationBase.FormatSimpleDecimal(mPayout.expiryRate.Value));
			form.AddField("payoutIdParam", mPayout.payoutId.Value.ToString());

            return true;
        }

		protected override bool IsDerivedValid {
			get {
				return mValid;
			}
		}

        public override IJsonParsable CreateResponseObject()
        {
            return new EmptyJsonObject();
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
				return "BinarySell";
			}
		}

		public override bool ProccessResponse(object result, string errors)
		{
			if (errors == null)
			{
				// The filter key is the id's ToString, e.g. id 42 removes "42".
				mGame.PositionFilter.RemovePosition(mPosition.id.Value.ToString());
			}	
			mRequst.Error = errors;
			// Called with no null check, and the method returns true whatever the error.
			mCallback(mRequst);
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
