/*
 * Opens a binary position on an option for a given amount and direction. FillPostForm posts the
 * amount with two decimals, "call" or "put", the asset and option ids, and fixed product and
 * source fields; the reply is parsed into the AppBinaryPositionResult from CreateEmptyPosition.
 * ProccessResponse turns the result into an AppBinaryPlatformPosition through PositionFromResult,
 * which needs a ready platform and customer data. The position is added to the game's cache only
 * when it is valid. AppBinaryDoubleupAction reuses this class by forwarding its steps to it.
 */
using LitJson;

namespace AssemblyCSharp
{
    public class BinaryTakePositionAction : TakePositionActionBase
    {
		AppPlatformBinaryOption mOption;
		decimal mAmount;
		GamePositionDirection mDirection;
		/// <summary>
		/// Set to true in the constructor and never changed here, so IsDerivedValid always reports
		/// true.
		/// </summary>
		bool mIsValid;
		IPlatformConnection mConnection;
		AppBinaryGame mGame;
		/// <summary>
		/// Both this initializer and InitCancel set true, and nothing in this class sets false, so
		/// AllowCancel reports true.
		/// </summary>
		bool mAllowCancel = true;
        public BinaryTakePositionAction(AppBinaryGame game, AppPlatformBinaryOption option, decimal amount, GamePositionDirection direction,
            IPlatformConnection connection)
            : base(connection)
        { 
			mGame = game;
			mIsValid = true;
			mOption = option;
			mAmount = amount;
			mDirection = direction;
			InitCancel(connection);
			mConnection = connection;
        }

		public override AppPlatformPositionBase PositionFromResult(AppPositionResultBase res)
        {
			// Yields null instead of a position when the platform isn't ready or no customer data
			// is loaded.
			if (!mConnection.IsPlatformReady)
			{
				return null;
			}
			AppBinaryPositionResult posres = res as AppBinaryPositionResult;
			if (res == null)
			{
				return null;
			}
			AppPlatformCustomerData customer = mConnection.CustomerData;
			if (customer == null)
			{
				return null;
			}

			AppBinaryPlatformPosition position = new AppBinaryPlatformPosition(posres, customer, mOption,
			                                                                   mConnection.CurrencyType, Connection.Time.UtcNow);
            // An invalid position is reported but still returned; ProccessResponse then leaves it
            // out of the cache.
            if (!position.IsValid())
            {
				GameLogger.ReportToServer("position invalid", GameCommon.DumpObject(posres), 2, true);
            }
			 return position;
		}


		private void InitCancel(IPlatformConnection connection)
		{
			mAllowCancel = true;
        }

		protected override bool IsDerivedValid {
			get 
			{
				return mIsValid;
			}
		}

		public override string PlatformName {
			get 
			{
				return mOption.GameId;
			}
		}

		public override string FormatUrl(string baseUrl, string toFormat, IPlatformConnection connection)
		{
			return string.Format(toFormat, baseUrl);
			
		}

		public override bool FillPostForm(HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			// Rounds to two decimals with the current culture, e.g. 10.5 gives "10.50" and 3.456
			// gives "3.46"; the separator follows that culture.
			string presentage = string.Format("{0:0.00}", mAmount);
			form.AddField("amount", presentage);
			string dir = "call";
			if (mDirection == GamePositionDirection.Put)
			{
				dir = "put";
			}
			form.AddField("position", dir);
			form.AddField("assetId",mOption.assetId.Value.ToString());
			form.AddField("optionId",mOption.id.Value.ToString());
			form.AddField("productName", "BaOB");
            form.AddField("sourcePlatform", "regular");
			
			return true;
		}

		public override IJsonParsable CreateResponseObject ()
		{
			return CreateEmptyPosition();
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
				return "BinaryTakePosition";
			}
		}

		public override AppPositionResultBase CreateEmptyPosition()
		{
			return new AppBinaryPositionResult();
		}

		public override bool AllowCancel {
			get {
				return mAllowCancel;
			}
		}


        public override bool ProccessResponse(object result, string errors)
        {
            // Only an error string gives false; every other outcome, including no usable position,
            // gives true.
            if (errors != null)
            {
                return false;
            }
            AppPositionResultBase options = result as AppPositionResultBase;
            if (options == null)
            {
                return true;
            }
            AppPlatformPositionBase position = PositionFromResult(options);
			if (position == null)
			{
				return true;
			}
			if (position.IsValid())
			{
                mGame.PositionFilter.AddCachePosition(position);
			}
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
