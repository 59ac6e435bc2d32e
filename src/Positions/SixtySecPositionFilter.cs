/*
 * Sixty-seconds filter. Each FilterPositions call rebuilds the internal list from platform and
 * customer data. An option is kept only when its VIP group matches the customer's, where a missing
 * group means regular and the comparison ignores case. A position is built only when it has a
 * timestamp, an id and an option id, its option was kept and has a rule id, and the connection
 * returns a sixty-seconds rule for it. Positions are ordered newest start first. Unlike the base
 * class, ClearCache removes only expired cached positions and lifts their removal marks.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class SixtySecPositionFilter : PositionFilterBase
	{
		private IPlatformConnection mConnection;
		private App60SecondGame mGame;
		/// <summary>
		/// Lookup from option id to option, refilled on each FilterPositions call.
		/// </summary>
		private Dictionary<long, AppPlatformBinaryOption> m60SecOptions = new Dictionary<long, AppPlatformBinaryOption>(new GameCommon.LongComparator());
		private List<AppPlatformPositionBase> mPositions = new List<AppPlatformPositionBase>();
		/// <summary>
		/// Scratch list that lets ClearCache collect expired entries before removing them from
		/// mCachedPositions, which it is still enumerating.
		/// </summary>
		private List<AppPlatformPositionBase> mTmpCacheList = new List<AppPlatformPositionBase>();
		
		public SixtySecPositionFilter (App60SecondGame game, IPlatformConnection connection)
		{
			mGame = game;
			mConnection = connection;
		}
		
		public override void Clear ()
		{
			mPositions.Clear();
			mTmpCacheList.Clear();
		}
		
		public override void FilterPositions (IPlatformConnection connection, AppPlatformData platform, AppPlatformCustomerData data)
		{
			// Cleared first, so missing data leaves an empty list rather than old positions.
			mPositions.Clear();
			
			if (platform == null || platform.data == null)
			{
				return;
			}
			
			if (data == null || data.data == null || platform.data.sixtySecondsOptions == null || data.data.sixtySecondsPositions == null)
			{
				return;
			}
			
			// Taken from the first customer's VIPGroup, defaulting to "regular".
			string customerGroup = "regular";
			if (connection.CustomerData != null && connection.CustomerData.data != null 
				&& connection.CustomerData.data.customers != null && connection.CustomerData.data.customers.Length > 0)
			{
				string vipGroup = connection.CustomerData.data.customers[0].VIPGroup;
				if (vipGroup != null)
				{
					customerGroup = vipGroup;
				}
			}
			customerGroup = customerGroup.ToLower();
			
			m60SecOptions.Clear();
			foreach (AppPlatformBinaryOption option in platform.data.sixtySecondsOptions)
			{
				if (!option.IsValid())
				{
					GameLogger.ErrorLog("Invalid 60 sec option from server");
					continue;
				}
				
				// A missing option group defaults to "Regular". After lowercasing it matches the
				// customer default, and a customer group "Gold" matches an option group "GOLD".
				string optionGroup = "Regular";
				if (option.VIPGroup != null)
				{
					optionGroup = option.VIPGroup;
				}
				optionGroup = optionGroup.ToLower();
				
				if (customerGroup != optionGroup)
				{
					continue;
				}
				
				// Dictionary.Add throws if two kept options share an id.
				m60SecOptions.Add(option.id.Value, option);
			}
			
			foreach (App60SecPositionData positionData in data.data.sixtySecondsPositions)
			{
				// The log names the id when one exists.
				if (!positionData.dateTimestamp.HasValue || !positionData.id.HasValue || !positionData.optionId.HasValue)
				{
					if (positionData.id.HasValue)
					{
						GameLogger.ErrorLog("missing arguments on position " + positionData.id.Value);
					}
					else
					{
						GameLogger.ErrorLog("missing arguments on a position with no id");
					}
					continue;
				}
				
				AppPlatformBinaryOption option;
				// Positions whose option is unknown or belongs to another group are skipped
				// without logging.
				if (!m60SecOptions.TryGetValue(positionData.optionId.Value, out option))
				{
					continue;
				}
				
				if (!option.ruleId.HasValue)
				{
					continue;
				}
				
				// The rule is looked up by the option's rule id, as a string, under the
				// sixty-seconds game name. A result that is not an AppPlatfrom60SecRule skips the
				// position.
				var rule = mConnection.GetOptionByOptionId(PlatformGameNames.SixtySeconds, option.ruleId.Value.ToString()) as AppPlatfrom60SecRule;
				if (rule != null)
				{
					var position = new App60SecPlatformPosition(rule, positionData, option, mGame, mConnection.Time.UtcNow);
					mPositions.Add(position);
				}
			}
			
			// Sorted with this filter's Compare, the same ordering the cache uses.
			mPositions.Sort(this);
		}
		
		public override void ClearCache ()
		{
			foreach (var position in mCachedPositions)
			{
				if (IsPositionExpired(position))
				{
					mTmpCacheList.Add(position);
				}
			}
			
			foreach (var position in mTmpCacheList)
			{
				string id = PositionID(position);
				if (id == null)
				{
					continue;
				}
				
				// Lifting the mark lets a platform copy with this id appear in AllPositions again
				// once the cached entry is gone.
				mRemovedPositions.Remove(id);
				// Finding the entry relies on the cache being sorted by this same comparison.
				int index = mCachedPositions.BinarySearch(position, this);
				if (index >= 0)
				{
					GameLogger.DebugLog("60 sec chached position", "removed on clear");
					mCachedPositions.RemoveAt(index);
				}
			}
			
			mTmpCacheList.Clear();
		}
		
		/// <summary>
		/// Sorts by start timestamp in descending order: second minus first. With a at 1000 and b
		/// at 2000 the result is 1000, so a sorts after b. When second has no timestamp the result
		/// is -1; this is checked first, so it also holds when both are missing.
		/// </summary>
		protected override int PositionComparison (AppPlatformPositionBase a, AppPlatformPositionBase b)
		{
			var first = (App60SecPlatformPosition)a;
			var second = (App60SecPlatformPosition)b;
			
			if (!second.startDateTimestamp.HasValue)
			{
				GameLogger.ErrorLog("null start date time stamp at sixty sec position filter");
				return -1;
			}
			
			if (!first.startDateTimestamp.HasValue)
			{
				GameLogger.ErrorLog("null start date time stamp at sixty sec position filter");
				return 1;
			}
			
			return (int)(second.startDateTimestamp.Value - first.startDateTimestamp.Value);
		}
		
		/// <summary>
		/// A position that is not a sixty-seconds position, or has no start or end date, counts as
		/// expired. Otherwise it is open while the connection's UTC time is strictly before its
		/// Unix end time.
		/// </summary>
		public override bool IsPositionExpired (AppPlatformPositionBase position)
		{
			var sixtySecPosition = position as App60SecPlatformPosition;
			if (sixtySecPosition == null)
			{
				return true;
			}
			
			if (!sixtySecPosition.startDate.HasValue || !sixtySecPosition.endDate.HasValue)
			{
				return true;
			}
			
			DateTime now = mConnection.Time.UtcNow;
			if (now < GameCommon.UnixTimeStampToDateTime(sixtySecPosition.endDateUnix.Value))
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Returns null for other position types or a missing id; the base class then logs and
		/// skips caching.
		/// </summary>
		public override string PositionID (AppPlatformPositionBase position)
		{
			var sixtySecPosition = position as App60SecPlatformPosition;
			if (sixtySecPosition == null || !sixtySecPosition.positionId.HasValue)
			{
				return null;
			}
			
			return sixtySecPosition.positionId.Value.ToString();
		}
		
		public override IEnumerable<AppPlatformPositionBase> InternalPositions
		{
			get
			{
				return mPositions;
			}
		}
	}
}
