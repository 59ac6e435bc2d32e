/*
 * Caches one response object per type, keyed by the type's full name, and drives the requests that
 * fill it. RequestCacheItem stores an empty entry and calls the registered callback with that
 * entry; the caller later passes the entry back as the id to SetCacheItem or ConnectionFailed. A
 * reference check on that id drops replies to requests that have since been replaced. Stored items
 * notify the registered Any and All events, and CheckUpdateAll re-requests items whose expiry time
 * has passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class PlatformCache
	{
		#region Fields

		private Dictionary<string, Action<object>> mCallback = new Dictionary<string, Action<object>>();

		private Dictionary<string, CacheEntry> mData = new Dictionary<string, CacheEntry>();

		List<IEvent> mEvents = new List<IEvent>();
		List<IEvent> mTmpList = new List<IEvent>();
		#endregion

		#region Constructors and Destructors
		public void CheckUpdateAll(DateTime utcNow){
			foreach (var kv in this.mData)
			{
				if (kv.Value == null)
				{
					continue;
				}
				var ent = kv.Value as CacheEntry;
				if (ent == null)
				{
					continue;
				}
				var item = ent.Item;
				if (item != null && item.GetExpiryTime() < utcNow)
				{
					this.InvokeRequestForEntry(kv.Key, ent, true, false);
				}
			}
		}
		public PlatformCache()
		{
		}

		#endregion

		public void Reset(){
			mData.Clear();
			foreach(var ev in mEvents){
				ev.Reset();
			}
		}

		interface IEvent {
            void Notify(string item);
			void Reset();
			bool IsExpired { get; }
		}

		/// <summary>
		/// Fires on every Notify whose key is in the set, and never expires.
		/// </summary>
		class AnyEvent : IEvent {
			private HashSet<string> mAny = new HashSet<string>();
			System.Action mAction;
			public AnyEvent(string[] items,System.Action action){
				foreach(var item in items)
					mAny.Add(item);
				this.mAction = action;
			}

			public void Notify(string item){
				if(mAny.Contains(item)){
					if(mAction != null)
						mAction();
				}
			}

			public bool IsExpired{
				get{
					return false;
				}
			}
			public void Reset(){}
		}

		/// <summary>
		/// Fires once, on the Notify that completes the set: with items A and B, storing A and then
		/// B fires on B, and later stores do nothing until Reset. Duplicate items collapse into
		/// one, and an empty list fires on the first Notify.
		/// </summary>
		class AllEvent : IEvent {
			private HashSet<string> mAll = new HashSet<string>();
			private HashSet<string> mCurrent = new HashSet<string>();

			private System.Action mAction;

			private bool mInvoked;

			public AllEvent(string[] items,System.Action action){
				foreach(var item in items)
					mAll.Add(item);
				this.mAction = action;
			}

			public bool IsExpired{
				get{
					return mInvoked;
				}
			}
			public void Notify(string item){
				if(mAll.Contains(item)){
					mCurrent.Add(item);
				}

				if(mCurrent.Count == mAll.Count && !mInvoked){
					mInvoked = true;
					if(mAction != null)
						mAction();
				}
			}

			public void Reset(){
				this.mCurrent.Clear();
				mInvoked = false;
			}
		}

		public void AddAllEvent(string[] items,System.Action action){
			mEvents.Add(new AllEvent(items,action));
		}

		public void AddAnyEvent(string[] items,System.Action action){
			mEvents.Add(new AnyEvent(items,action));
		}


		#region Public Methods and Operators
		public void ClearCache()
		{
			this.mData.Clear();
		}

		public void RemoveCacheItem<T>(){
			var key = typeof(T).FullName;
			this.mData.Remove(key);
		}

		public bool HasAllItems(string[] items){
			foreach(var item in items){
				CacheEntry entry;
				if(!this.mData.TryGetValue(item,out entry)){
					return false;
				}
				if(entry.Item == null){
					return false;
				}
			}
			return true;
		}
		private void SetCallback<T>(Action<object> callback)
		{
			this.mCallback[typeof(T).FullName] = callback;
		}

		/// <summary>
		/// Does nothing when no callback is registered for key, or when a request is in flight and
		/// force is false. newInvoke resets ReconnectAttempts to 0; otherwise the count goes up, so
		/// the first RequestCacheItem already leaves it at 1.
		/// </summary>
		private void InvokeRequestForEntry(string key, CacheEntry ent, bool newInvoke, bool force)
		{
			Action<object> callback;
			if (this.mCallback.TryGetValue(key, out callback))
			{
				if (!force && ent.IsInProgress)
				{
					return;
				}
				ent.IsInProgress = true;
				ent.RequestPending = true;

				if(newInvoke){
					ent.ReconnectAttempts = 0;
				}else{
					ent.ReconnectAttempts++;
				}

				callback(ent);
			}
		}

		public bool ReattemptCacheItem<T>(){
			CacheEntry ent;
			var key = typeof(T).FullName;
			if (this.mData.TryGetValue(key, out ent))
			{
				InvokeRequestForEntry(key,ent,false,false);
				return true;
			}
			return false;
		}

		public void RequestCacheItem<T>(Action<object> callback, object state)
		{
			this.SetCallback<T>(callback);

			var key = typeof(T).FullName;

			var ent = new CacheEntry();
			ent.State = state;
			ent.Item = null;

			this.mData[key] = ent;
			this.InvokeRequestForEntry(key, ent, false,true);
		}



		/// <summary>
		/// A null id passes; otherwise id must be the very CacheEntry currently stored under key,
		/// so a reply meant for an entry that a later RequestCacheItem replaced, or that ClearCache
		/// removed, fails.
		/// </summary>
		bool CheckId(string key,object id){
			if(id == null)
				return true;
			CacheEntry ent;
			if (this.mData.TryGetValue(key, out ent))
			{
				if(object.ReferenceEquals(ent,id)){
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Replaces the entry with a settled one (not in progress, 0 attempts, the given state)
		/// under the item's runtime type name, then notifies events.
		/// </summary>
		public void SetCacheItem(ICacheItem item, object state, object id)
		{
			var key = item.GetType().FullName;
			if(id != null && !CheckId(key,id))
				return; //requested item was invalidated

			var ent = new CacheEntry();
			if (item == null)
			{
				throw new ArgumentNullException();
			}
			ent.State = state;
			ent.Item = item;
			ent.IsInProgress = false;
			ent.RequestPending = false;
			ent.ReconnectAttempts = 0;

			this.mData[key] = ent;

			NotifyEvents(key);
		}

		/// <summary>
		/// Events are copied to mTmpList first, so an action that registers a new event does not
		/// change mEvents while it is being enumerated.
		/// </summary>
		void NotifyEvents(string key){
			foreach(var ev in mEvents){
				mTmpList.Add(ev);
			}
			foreach(var ev in mTmpList){
				ev.Notify(key);
			}
			mTmpList.Clear();
		}
		//number of connection attempts
		public int ConnectionFailed<T>(object id){
			var key = typeof(T).FullName;
			if(!CheckId(key,id))
				return -1;
			CacheEntry ent;
			if (this.mData.TryGetValue(key, out ent))
			{
				ent.IsInProgress = false;
				ent.ReconnectAttempts+= 1;
				return ent.ReconnectAttempts;
			}
			return -1;
		}

		public T GetCacheItem<T>() where T : class, ICacheItem
		{
			object state;
			return this.GetCacheItem<T>(out state);
		}

		public T GetCacheItem<T>(out object state) where T : class, ICacheItem
		{
			CacheEntry ent;
			var key = typeof(T).FullName;
			state = null;
			if (this.mData.TryGetValue(key, out ent))
			{
				var item = ent.Item;
				state = ent.State;
				return (T)item;
			}
			return null;
		}

		#endregion

		class CacheEntry
		{
			#region Public Properties
			public int ReconnectAttempts;
			public object State; //request-dependent state to be passed to the handler. different requests of the same class retains own state
			public bool RequestPending;
			public bool IsInProgress;
			public ICacheItem Item;

			#endregion
		}
	}
}
