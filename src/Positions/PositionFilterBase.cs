/*
 * Base for per-game position filters that merge a sorted local cache of positions with the
 * positions the subclass builds from platform data. Cached positions take precedence: any id
 * added, changed or removed locally is recorded in mRemovedPositions, so AllPositions hides the
 * platform copy. Subclasses supply the ordering, the expiry test, id extraction and the internal
 * list. The filter is its own IComparer, so inserts into the cache keep that ordering.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public abstract class PositionFilterBase : IComparer<AppPlatformPositionBase>
	{
		public abstract void FilterPositions(IPlatformConnection connection, AppPlatformData platform, AppPlatformCustomerData data);
		
		public abstract IEnumerable<AppPlatformPositionBase> InternalPositions { get; }
		
		protected abstract int PositionComparison(AppPlatformPositionBase a, AppPlatformPositionBase b);
		
		public abstract bool IsPositionExpired(AppPlatformPositionBase position);
		
		public abstract string PositionID(AppPlatformPositionBase position);
		
		public abstract void Clear();
		
		protected List<AppPlatformPositionBase> mCachedPositions = new List<AppPlatformPositionBase>();
		/// <summary>
		/// Ids whose platform copies must be left out of AllPositions.
		/// </summary>
		protected HashSet<string> mRemovedPositions = new HashSet<string>();
		
		protected PositionFilterBase ()
		{
		}
		
		public int Compare(AppPlatformPositionBase x, AppPlatformPositionBase y)
		{
			return PositionComparison(x, y);
		}
		
		public virtual void ClearCache()
		{
			mCachedPositions.Clear();
			mRemovedPositions.Clear();
		}
		
		protected virtual void InnerAddCachePosition(AppPlatformPositionBase toCache)
		{
			string id = PositionID(toCache);
			if (id == null)
			{
				GameLogger.ErrorLog("null id on returning position");
				return;
			}
			
			// BinarySearch uses this filter's ordering. A negative result is the bitwise
			// complement of the insertion point, so ~index keeps the list sorted.
			int index = mCachedPositions.BinarySearch(toCache, this);
			// Only the element BinarySearch landed on is checked. A different id with an equal
			// sort key is inserted at that index.
			if (index >= 0 && mCachedPositions[index].PositionIdString == id)
			{
				GameLogger.ErrorLog("already in cache");
				return;
			}
			
			mCachedPositions.Insert(index >= 0 ? index : ~index, toCache);
		}
		
		public virtual void AddCachePosition(AppPlatformPositionBase toCache)
		{
			if (!toCache.IsValid())
			{
				return;
			}
			
			string id = PositionID(toCache);
			ChangePosition(id, toCache);
		}
		
		public virtual void ChangePosition(string id, AppPlatformPositionBase newPosition)
		{
			// The id is marked first, so even a replacement that reuses a cache slot hides the
			// platform copy.
			mRemovedPositions.Add(id);
			
			for (int i = 0; i < mCachedPositions.Count; ++i)
			{
				// Matching is a linear scan by id. An in-place replacement is not re-sorted, even
				// if its sort key changed.
				if (PositionID(mCachedPositions[i]) == id)
				{
					mCachedPositions[i] = newPosition;
					return;
				}
			}
			
			InnerAddCachePosition(newPosition);
		}
		
		public virtual void RemovePosition(string id)
		{
			int found = -1;
			for (int i = 0; i < mCachedPositions.Count; ++i)
			{
				if (PositionID(mCachedPositions[i]) == id)
				{
					found = i;
					break;
				}
			}
			
			if (found >= 0)
			{
				mCachedPositions.RemoveAt(found);
			}
			
			// Marked even when nothing was cached, so the platform copy is hidden as well.
			mRemovedPositions.Add(id);
		}
		
		public virtual IEnumerable<AppPlatformPositionBase> AllPositions
		{
			get
			{
				foreach (var position in mCachedPositions)
				{
					yield return position;
				}
				
				// For example, if id 7 is cached and also returned by the platform, it appears
				// once, from the cache.
				foreach (var position in InternalPositions)
				{
					if (!mRemovedPositions.Contains(PositionID(position)))
					{
						yield return position;
					}
				}
			}
		}
		
		public IEnumerable<AppPlatformPositionBase> OpenPositions
		{
			get
			{
				foreach (var position in AllPositions)
				{
					if (!IsPositionExpired(position))
					{
						yield return position;
					}
				}
			}
		}
	}
}
