/*
 * Doubles up an existing binary position by building a BinaryTakePositionAction from that
 * position's option, amount and direction, then forwarding the URL, form, response-object and
 * response steps to it. After the inner action handles the reply, a new position is built from the
 * result and the connection's customer data. It is stored on the request, and the caller's
 * callback is invoked. If the position or option can't be resolved, the inner action is never
 * created and IsDerivedValid reports false.
 */
using UnityEngine;
using System;
using LitJson;
namespace AssemblyCSharp
{
	public class AppBinaryDoubleupAction : TakePlatformActionBase
	{
		BinaryTakePositionAction mAction;
		AppDoubleUpRequest mRequest;
		Action<AppDoubleUpRequest> mCallback;
		GameLogicBase mLogic;
		AppPlatformBinaryOption mOption;
			/// <summary>
			/// mAction is only created when this is true; the forwarding members use mAction
			/// directly.
			/// </summary>
			bool mValid;
		public AppBinaryDoubleupAction(AppBinaryGame game, AppDoubleUpRequest request, Action<AppDoubleUpRequest> callback, GameLogicBase logic,IPlatformConnection connection)
				:base(connection)
			{
			
                
				mRequest = request;
				mCallback = callback;
				mLogic = logic;
				AppBinaryPlatformPosition position = request.Position as AppBinaryPlatformPosition;
                AppPlatformBinaryOption option = mLogic.OptionFromPosition(request.Position) as AppPlatformBinaryOption;
                mValid = true;
				if (position == null || option == null)
                {
                    mValid = false;
                }else
				{
					GamePositionDirection dir = GamePositionDirection.Call;
					// The comparison ignores case: "PUT" or "put" gives Put, and any other text,
					// such as "call" or "", gives Call.
					if (position.position.ToLower() == "put")
					{
						dir = GamePositionDirection.Put;
					}
					mAction = new BinaryTakePositionAction(game, option, position.amount.Value , dir, connection);
				}

				mOption = option;
			}



		public override string FormatUrl (string baseUrl, string toFormat, IPlatformConnection connection)
		{
			return mAction.FormatUrl (baseUrl, toFormat, connection);
		}

		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			return mAction.FillPostForm (form, connection);
		}

		public override IJsonParsable CreateResponseObject ()
		{
			return mAction.CreateResponseObject();
		}

		public override bool ProccessResponse (object result, string errors)
		{
			// The inner action's result is returned unchanged; along the way it also adds a valid
			// position to the game's cache.
			bool res = mAction.ProccessResponse(result, errors);
			mRequest.Errors = errors;
				AppBinaryPositionResult res2 =  result as AppBinaryPositionResult;
			AppPlatformCustomerData customerData = Connection.CustomerData;
			// NewPosition is null when the result is not a binary position result or no customer
			// data is loaded; the callback still runs.
			if (res2 == null || customerData == null)
			{
				mRequest.NewPosition = null;
			}else
			{
				mRequest.NewPosition = new AppBinaryPlatformPosition(res2, customerData, 
				                                                     mOption, Connection.CurrencyType, Connection.Time.UtcNow);
			}
			if (mCallback != null)
			{
				mCallback(mRequest);
			}
			return res;
		}

		protected override bool IsDerivedValid {
			get {
				if (!mValid)
				{
					return false;
				}
				return mAction.IsValid;
			}
		}

		public override string PlatformName {
			get {
				return mLogic.GameName;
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
				return "BinaryDoubleUp";
			}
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
