/*
 * Sends a request to sell an existing forex position and reports the outcome through a callback.
 * The constructor pulls the rule and position out of the sell request data. FillPostForm posts the
 * position id, option cost and client rate. ProccessResponse merges the transport error with any
 * error in the server's reply. On success it removes the position from the game's PositionFilter,
 * and in every case it passes the request back to the callback.
 */
using System;

namespace AssemblyCSharp
{
	public class ForexSellPositionAction: TakePlatformActionBase
	{
		AppPlatformForexRule mRule;
		AppPlatfromForexPosition mPosition;
		AppPlatformSellRequest mRequst;
		AppForexSellRequestData mSellData;
		System.Action<AppPlatformSellRequest> mCallback;
		AppForexGame mGame;
		bool mValid = true;

		public ForexSellPositionAction(AppForexGame game, AppPlatformSellRequest request, System.Action<AppPlatformSellRequest> callback, IPlatformConnection connection):
		base(connection)
		{
			// FromSellRequestData may return null, in which case mRule and mPosition stay null and
			// IsDerivedValid reports false.
			mSellData = AppForexSellRequestData.FromSellRequestData(request);
			mGame = game;
			if (mSellData != null)
			{
				mRule = mSellData.Rule;
				mPosition = mSellData.Position;
			}

			mRequst = request;
			mCallback = callback;
		}
		
		public override string FormatUrl(string baseUrl, string toFormat, IPlatformConnection connection)
		{
			return string.Format(toFormat, baseUrl);
		}

		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			form.AddField("positionId", mPosition.id);
			form.AddField("optionCost", mSellData.OptionCost);
			form.AddField("clientRate", mSellData.ClientRate);
			return true;
		}

		protected override bool IsDerivedValid {
			get {
				return mValid && mSellData != null;
			}
		}

		public override IJsonParsable CreateResponseObject ()
		{
			return new PlatformForexBmoResult();
		}

		public override string PlatformName {
			get {
				return mRule.GameId;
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
				return "ForexSell";
			}
		}

		public override bool ProccessResponse (object result, string errors)
		{
			PlatformForexBmoResult r = result as PlatformForexBmoResult;
			string tmpError = null;
			// The server's errors value may be a string or an array. The string "false" means no
			// error. For an array only the first entry is read, and a failed cast leaves no error.
			if (r != null && r.errors != null)
			{
				if (r.errors.IsString)
				{
					tmpError = (string)r.errors;
					if (tmpError == "false")
					{
						tmpError = null;
					}
				}
				else
				{
					if (r.errors.IsArray && r.errors.Count > 0)
					{
						try{
							tmpError = (string)r.errors[0];
						}
						catch
						{
						}
					}
				}
			}
			// The position is dropped from the filter only when neither the transport nor the
			// server reported an error.
			if (errors == null && tmpError == null)
			{
				mGame.PositionFilter.RemovePosition(mPosition.id);
			}
			// The transport error takes precedence over the server error. For example, with errors
			// null and a server reply of ["Expired"], Error becomes "Expired" and the position
			// stays in the filter.
			mRequst.Error = errors;
			if (mRequst.Error == null)
				mRequst.Error = tmpError;
			mCallback(mRequst);
			return true;
		}

		public override bool ForceSecure {
			get {
				return false;
			}
		}
	}
}
