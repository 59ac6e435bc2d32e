/*
 * Builds a take-position request for the sixty-second game. It holds the rule, amount, direction
 * and expiry, sends them as form fields to the action's URL template filled with only the base
 * URL, and parses the answer into an App60SecPlatformPosition built from the rule id. When no
 * error comes back, a valid position goes into the game's position filter cache.
 */
namespace AssemblyCSharp
{
    public class SixtySecondsTakePositionAction : TakePositionActionBase
    {
		AppPlatfrom60SecRule mRule;
		decimal mAmount;
		GamePositionDirection mDirection;
		int mExpiry;
		App60SecondGame mGame;

        public SixtySecondsTakePositionAction(App60SecondGame game, AppPlatfrom60SecRule rule, decimal amount, GamePositionDirection direction, int expiry,
            IPlatformConnection connection)
            : base(connection)
        {
			mGame = game;
			mRule = rule;
			mAmount = amount;
			mDirection = direction;
			mExpiry = expiry;
        }

		// the answer is the position itself
		public override AppPlatformPositionBase PositionFromResult(AppPositionResultBase res)
		{
			return res as App60SecPlatformPosition;
		}

		protected override bool IsDerivedValid {
			get
			{
				// FillPostForm reads both rule ids with .Value and sends the expiry, so it relies
				// on this check; a missing rule or id, or an expiry of zero or less, is refused.
				return mRule != null && mRule.id.HasValue && mRule.assetId.HasValue && mExpiry > 0;
			}
		}

		public override string PlatformName {
			get
			{
				return mGame.GameName;
			}
		}

		public override string FormatUrl(string baseUrl, string toFormat, IPlatformConnection connection)
		{
			return string.Format(toFormat, baseUrl);
		}

		// expiryTime is the length of the position in seconds, one of the offered ones
		public override bool FillPostForm(HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection)
		{
			form.AddField("ruleId", mRule.id.Value.ToString());
			form.AddField("assetId", mRule.assetId.Value.ToString());
			// Any direction other than Put is sent as "call".
			form.AddField("position", mDirection == GamePositionDirection.Put ? "put" : "call");
			form.AddField("amount", PrivotiaApplicationBase.FormatSimpleDecimal(mAmount));
			form.AddField("expiryTime", mExpiry.ToString());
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
				return "SixtySecondsTakePosition";
			}
		}

		public override AppPositionResultBase CreateEmptyPosition()
		{
			// Falls back to rule id 0 when the rule or its id is missing, so the empty result can
			// still be built.
			return new App60SecPlatformPosition(mRule != null && mRule.id.HasValue ? mRule.id.Value : 0);
		}

		public override bool AllowCancel {
			get {
				return true;
			}
		}

        public override bool ProccessResponse(object result, string errors)
        {
            // When any error string is present, nothing is cached and no customer refresh is asked
            // for.
            if (errors != null)
            {
                return false;
            }
			AppPlatformPositionBase position = PositionFromResult(result as AppPositionResultBase);
			if (position != null && position.IsValid())
			{
				mGame.PositionFilter.AddCachePosition(position);
			}
            // Returns true whenever no error came back, even if the position is null or invalid
            // and was not cached.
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
