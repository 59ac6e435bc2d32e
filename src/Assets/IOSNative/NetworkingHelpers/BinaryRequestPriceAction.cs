/*
 * Asks the platform for a price on an existing binary position. It posts the position's entry
 * rate, direction, amount and id, together with the option's asset, end time, profit and loss. The
 * constructor casts the request's option and position to the binary types and marks the action
 * invalid when any needed nullable value is empty, which guards the .Value reads in FillPostForm.
 * The reply is parsed into AppBinaryBMOGetPriceResponse and stored on the request with the error
 * text, then the callback runs.
 */
using UnityEngine;
using System;

namespace AssemblyCSharp
{
	public class BinaryRequestPriceAction : TakePlatformActionBase, IBinaryAction
	{
		AppPlatformBinaryOption mOption;
		AppBinaryPlatformPosition mPosition;
		AppPlatformPriceRequest mRequest;
		Action<AppPlatformPriceRequest> mCallback;
		bool mValid = true;
		public BinaryRequestPriceAction(AppPlatformPriceRequest request, Action<AppPlatformPriceRequest> callback, IPlatformConnection connection)
			:base(connection)
		{
			mRequest = request;
			mCallback = callback;
			// These casts throw when the request holds option or position types other than the
			// binary ones.
			mOption = (AppPlatformBinaryOption)request.Option;
			mPosition = (AppBinaryPlatformPosition)request.Position;
			// Covers each nullable that FillPostForm unwraps; a new form field that reads another
			// nullable needs a matching check here.
			if (!mPosition.rate.HasValue || !mPosition.amount.HasValue ||
				!mOption.assetId.HasValue || !mOption.endDateTimestamp.HasValue || !mPosition.id.HasValue ||
				!mOption.profit.HasValue || !mOption.loss.HasValue)
			{
				mValid = false;
			}
		}



		public override string FormatUrl (string baseUrl, string toFormat, IPlatformConnection connection)
		{
			return string.Format(toFormat, baseUrl);
		}

		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
            form.AddField("entryRateParam", PrivotiaApplicationBase.FormatSimpleDecimal(mPosition.rate.Value));
			form.AddField("directionParam", mPosition.position);
            form.AddField("amountParam", PrivotiaApplicationBase.FormatSimpleDecimal( mPosition.amount.Value));
            form.AddField("assetIdParam", mOption.assetId.Value);
			// Posted as the timestamp's plain ToString text.
			form.AddField("currentOptionEndTimeParam", mOption.endDateTimestamp.Value.ToString());
            form.AddField("winParam", PrivotiaApplicationBase.FormatSimpleDecimal(mOption.profit.Value));
            form.AddField("lossParam", PrivotiaApplicationBase.FormatSimpleDecimal(mOption.loss.Value));
			form.AddField("positionIdParam", mPosition.id.Value.ToString());
			
			return true;
		}

		public override IJsonParsable CreateResponseObject ()
		{
			return new AppBinaryBMOGetPriceResponse();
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
				return "BinaryRequestBmo";
			}
		}

		public override bool ProccessResponse(object result, string errors)
		{
			// A direct cast: null stays null, and a result of another type throws.
			mRequest.Response = (AppPriceResponseBase) result;
			mRequest.Errors = errors;
			// Called with no null check, so this action needs a callback; the method returns false
			// on every call.
			mCallback(mRequest);
			return false;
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
