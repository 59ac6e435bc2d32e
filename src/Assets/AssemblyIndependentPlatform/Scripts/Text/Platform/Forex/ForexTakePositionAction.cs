/*
 * Opens a new forex position and caches the result in the game's PositionFilter. The constructor
 * copies the contract size, maximum investment and maximum profit from the selection. FillPostForm
 * posts these together with the rule, asset, rate and direction. The reply is parsed into the
 * AppForexPositionResult built by CreateEmptyPosition. ProccessResponse then turns that result
 * into an AppPlatfromForexPosition and adds it to the cache.
 */
namespace AssemblyCSharp
{
	public class ForexTakePositionAction: TakePositionActionBase
	{
		AppPlatformForexRule mRule;
		GamePositionDirection mDirection;
		int mContract;
		bool mIsValid;
		IPlatformConnection mConnection;
		AppForexGame mGame;
		decimal mInvestment;
		decimal mTakeProfit;
		decimal mRate;
		AppForexSelection mSelection;

		bool mAllowCancel = true;

		public ForexTakePositionAction(AppForexGame game, AppPlatformForexRule rule, AppForexSelection selection, decimal rate, GamePositionDirection direction, IPlatformConnection connection):
		base(connection)
		{
			mSelection = selection;
			mContract = selection.ContractSize;
			mGame = game;
			mInvestment = selection.MaxInvestment;

			mIsValid = true;
			mRule = rule;
			mDirection = direction;
			mTakeProfit = selection.MaxProfit;
			mRate = rate;
			mDirection = direction;
			InitCancel(connection);
			mConnection = connection;
		}

		public override AppPlatformPositionBase PositionFromResult (AppPositionResultBase res)
		{
			// Returning null while the connection is not ready means ProccessResponse caches
			// nothing.
			if (!mConnection.IsPlatformReady)
			{
				return null;
			}
			AppForexPositionResult forexPosition = res as AppForexPositionResult;
			if (forexPosition == null)
				return null;
			return new AppPlatfromForexPosition(mRule, forexPosition, mSelection, mGame);
		}

		void InitCancel(IPlatformConnection connection)
		{
			mAllowCancel = true;
		}

		protected override bool IsDerivedValid {
			get {
				return mIsValid;
			}
		}

		public override string PlatformName {
			get {
				return mRule.GameId;
			}
		}

		public override string FormatUrl(string baseUrl, string toFormat, IPlatformConnection connection)
		{
			return string.Format(toFormat, baseUrl);
		}

		public override bool FillPostForm (HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			form.AddField("ruleId", mRule.id);
			// assetId is nullable, so .Value throws InvalidOperationException when the rule
			// carries no asset id.
			form.AddField("assetId", mRule.assetId.Value);
			form.AddField("contract", mContract);
			form.AddField("investment", mInvestment);
			form.AddField("takeProfit", mTakeProfit);
			form.AddField("rate", mRate);
			form.AddField("rate", mRate);
			// Every direction other than Put is sent as "call".
			string value = "call";
			if (mDirection == GamePositionDirection.Put)
				value = "put";
			form.AddField("direction", value);
			form.AddField("productName", "forex");
			return true;
		}

		/// <summary>
		/// Returning a forex-specific empty result means the reply JSON is parsed into
		/// AppForexPositionResult, which PositionFromResult then expects.
		/// </summary>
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
				return "ForexTakePosition";
			}
		}

		public override AppPositionResultBase CreateEmptyPosition()
		{
			return new AppForexPositionResult();
		}

		/// <summary>
		/// InitCancel sets this to true, and nothing else shown changes it.
		/// </summary>
		public override bool AllowCancel
		{
			get
			{
				return mAllowCancel;
			}
		}

		public override bool ProccessResponse (object result, string errors)
		{
			// A transport error makes this return false. A reply that is not a position result, or
			// that cannot be converted to a position, still returns true but adds nothing to the
			// cache.
			if (errors != null)
				return false;
			AppPositionResultBase positionRes = result as AppPositionResultBase;
			if (positionRes == null)
				return true;
			AppPlatformPositionBase position = PositionFromResult(positionRes);
			if (position == null)
				return true;
			mGame.PositionFilter.AddCachePosition(position);
			return true;
		}

		public override void OnDone ()
		{
			base.OnDone ();
		}

		public override bool ForceSecure {
			get {
				return false;
			}
		}
	}
}
