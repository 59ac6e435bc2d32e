/*
 * Holds a rule for the sixty-second game: an amount range and weekday list as text, profit and
 * loss settings, a start and end time with timestamps, an asset id and a rule id. All of these
 * have private setters that nothing in this class assigns. IsValid checks that each required value
 * is present and that the amount and weekday text parse to non-empty arrays. GetWeekDays and
 * GetAmounts parse that text through GameCommon and cache the parsed arrays.
 */
using System;

namespace AssemblyCSharp
{
	public class AppPlatfrom60SecRule : AppPlatformOptionBase, IJsonParsable
	{
        public AppPlatfrom60SecRule()
		{
		}

		#region implemented abstract members of AppPlatformOptionBase
		
		/// <summary>
		/// The blank-text checks for amountRange and weekDays run before the parse calls at the
		/// end, so the parsers only ever see non-blank text.
		/// </summary>
		public override bool IsValid ()
		{
			if(amountRange == null || amountRange.Trim().Length == 0)
			{ 
				return false;
			}
			if(!assetId.HasValue)
			{ 
				return false;
			}
			if(!baseLoss.HasValue || !baseProfit.HasValue)
			{ 
				return false;
			}
			if(!loss.HasValue || !profit.HasValue)
			{
				return false;
			}
			if(!endTime.HasValue || !endTimeTimestamp.HasValue)
			{
				return false;
			}
			if(!startTime.HasValue || !startTimeTimestamp.HasValue)
			{
				return false;
			}
			if(!id.HasValue)
			{ 
				return false;
			}
			if(weekDays == null || weekDays.Trim().Length == 0)
			{ 
				return false;
			}
			if(GameCommon.StringToDecimalArray(amountRange).Length == 0)
			{ 
				return false;
			}
			// This call fills the GetWeekDays cache, so later callers reuse the same array.
			if(GetWeekDays().Length == 0)
			{ 
				return false;
			}
			return true;
		}

		/// <summary>
		/// id.Value throws when id is null; a true result from IsValid guarantees that id has a
		/// value.
		/// </summary>
		public override string GetId ()
		{
			return id.Value.ToString();
		}
		public override string GameId { get; set; }
		#endregion 
		
		private int[] mWeekDays;
		public int[] GetWeekDays()
		{ 
			if(mWeekDays == null)
			{
				mWeekDays = GameCommon.StringToIntArray(weekDays);
			}
			return mWeekDays;
		}
		private decimal[] mAmounts;
		private decimal mCurrentMultiplier;
		/// <summary>
		/// Parses amountRange once per multiplier and scales each entry. For example, parsed values
		/// 10 and 20 with a multiplier of 3 give 30 and 60. A later call with 3 returns the same
		/// array, while a call with 5 parses again and gives 50 and 100. The cached array itself is
		/// returned, so a caller's changes to it persist.
		/// </summary>
		public decimal[] GetAmounts(App60SecondGame game)
		{ 
			if(mAmounts == null || mCurrentMultiplier != game.CurrencyMultiplier)
			{ 
				mCurrentMultiplier = game.CurrencyMultiplier;
				mAmounts = GameCommon.StringToDecimalArray(amountRange);
				for(int i = 0; i < mAmounts.Length; i++)
				{ 
					mAmounts[i] *= mCurrentMultiplier;
				}
			}
			return mAmounts;
		}
		

		public System.String VIPGroup { get; private set; }
		public System.String amountRange { get; private set; }
		public System.Nullable<int> assetId { get; private set; }
		public System.Nullable<int> baseLoss { get; private set; }
		public System.Nullable<int> baseProfit { get; private set; }
		public System.Nullable<DateTime> endTime { get; private set; }
		public System.Nullable<long> endTimeTimestamp { get; private set; }
		public System.Nullable<long> id { get; private set; }
		public System.Nullable<int> loss { get; private set; }
		public System.Nullable<int> profit { get; private set; }
		public System.Nullable<DateTime> startTime { get; private set; }
		public System.Nullable<long> startTimeTimestamp { get; private set; }
		public System.String weekDays { get; private set; }
	}
}
