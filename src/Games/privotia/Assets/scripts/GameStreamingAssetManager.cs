/*
 * Keeps one Socket.IO connection to a streaming server and fans its "update" messages out to
 * assets. AddListener creates an AssetTrack for each asset ID and subscribes to it. Incoming rates
 * go to the track, which forwards them to its live listeners, while the balance key sets Balance
 * and the time key sets UnixTimeStamp. mActive remembers each subscribed ID so SocketOpened can
 * resend them all. After a socket error, Update tries the next URL once five seconds have passed,
 * so it must be called regularly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SocketIOClient;
using UnityEngine;

namespace AssemblyCSharp
{
	
	public class GameStreamingAssetManager
	{
		private Client 		mClient;
		/// <summary>
		/// Index into mStreamerUrl of the server to try; SocketError advances it and wraps around
		/// after the last URL.
		/// </summary>
		private int				mCurrentAttempt;
		private string[]		mStreamerUrl;

		private DateTime?  		mLastAttemptTime = null;
		private PrivotiaApplicationBase	mGame;

		private bool				mOpened = false;
		
		private string				mLabelName = null;
		private string              mCustomerId = null;
		
		private string				mCurrentBalanceString;
		private decimal?				mBalance = null;
		
		IPlatformTime           mTime;
		
		private int mHistoryMaxSize = 50;
		public event System.Action TimeUpdated;
		
		#region assets_management
		/// <summary>
		/// Shared state for one asset: the latest rate and time, weak references to
		/// GameStreamingAsset listeners, a bounded history, and a cache counter that keeps the
		/// track alive without listeners.
		/// </summary>
		class AssetTrack : ICurrentRate
		{
			private decimal? mCurrentRate;
			private DateTime mLastUpdateTime = new DateTime();
			public int		AssetId;
			public string 	AssetString;
			/// <summary>
			/// Count of pending history requests; each Cache call adds one, and each GetHistory
			/// call with a nonzero count consumes one.
			/// </summary>
			int 			mCaching = 0;
			public List<WeakReference> mListeners = new List<WeakReference>();
			
			ConcurrentQueue<GraphPoint> mHistory = new ConcurrentQueue<GraphPoint>();

			object Lock = new object();

			public void ResetRate()
			{
				mCurrentRate = null;
			}
			
			public void EnsureRate(decimal rate, DateTime time)
			{
				// A rate that is not newer than the last update is ignored unless no rate is held,
				// so an older cached value never replaces a newer one; accepted rates go to live
				// listeners.
				if(time <= mLastUpdateTime && mCurrentRate != null)
					return;

				mLastUpdateTime = time;
				mCurrentRate = rate;
				
				foreach (var listener in mListeners) 
				{
					if(listener.IsAlive)
					{
						((GameStreamingAsset)listener.Target).AddPoint(rate, time);
					}
				}
			}
			
			public void AddPoint(GraphPoint point, int maxHistory)
			{
				// Unlike EnsureRate, stream points are accepted whatever their time, and the
				// history is capped: with maxHistory 50, the 51st point evicts the oldest.
				mLastUpdateTime = point.Time;
				mCurrentRate = point.Rate;
				mHistory.Enqueue(point);
				if(mHistory.Count > maxHistory)
				{
					GraphPoint first_point;
					mHistory.TryDequeue(out first_point);
				}
				foreach (var listener in mListeners) 
				{
					if(listener.IsAlive)
					{
						((GameStreamingAsset)listener.Target).AddPoint(point.Rate, point.Time);
					}
				}
			}
			
			public decimal? CurrentRate {
				get { return mCurrentRate;}
			}
			
			public void Cache()
			{
				mCaching ++;
			}

			public bool IsActive 
			{
				get 
				{
					// A track stays active while it has listener entries, dead ones included, or
					// pending cache requests; an inactive track is dropped on its next update.
					if(mListeners.Count > 0)
						return true;
					return mCaching > 0;	
				}
			}
			
			public List<GraphPoint> GetHistory()
			{
				var res = new List<GraphPoint>();
				// With no pending request the result is empty. Otherwise the queue is drained
				// under Lock and one request is consumed. The points are put back only if requests
				// or listeners remain, so the last consumer leaves the history empty.
				if(mCaching == 0)
					return res;

				lock(Lock)
				{
					GraphPoint point;
					while(mHistory.TryDequeue(out point))
					{
						res.Add(point);	
					}

					mCaching--;
					if(mCaching > 0 || mListeners.Count > 0)
					{
						foreach (var i in res) 
						{
							mHistory.Enqueue(i);
						}
					}
				}
				
				return res;
			}
		}
		
		/// <summary>
		/// Tracks keyed by asset string ID; GetAssetTrack creates them, and an update that arrives
		/// for a track no longer active removes it.
		/// </summary>
		private Dictionary<string, AssetTrack> mAssetTracks = new Dictionary<string, AssetTrack>();
		
		/// <summary>
		/// Every requested ID, kept even while disconnected, so that SocketOpened can subscribe all
		/// of them in one emit.
		/// </summary>
		private List<string> mActive = new List<string>();
		
		private string mAssetFormat = "feed_asset_{0}_{1}_{2}";
		private string mNoOptionAssetFormat = "feed_asset_{0}";
		
		private object mLock = new object();

		#endregion
		
		public GameStreamingAssetManager (PrivotiaApplicationBase game, string[] streamerUrl, IPlatformTime time)
		{
			mTime = time;
			mStreamerUrl = streamerUrl;
			mGame = game;
		}
		
		public void SetLabelName(string labelName)
		{
			mLabelName = labelName;
		}
		
		/// <summary>
		/// Returns early when the label and customer are unchanged. Otherwise it unsubscribes the
		/// old balance key and subscribes to "customerBalance_{label}_{id}"; for example, label
		/// "demo" and id 42 give "customerBalance_demo_42". A null label clears the source.
		/// </summary>
		public void SetBalanceSource(string labelName, int customerId)
		{
			if(labelName == mLabelName && customerId.ToString() == mCustomerId)
				return;
			
			if(mCurrentBalanceString != null)
			{
				RemoveAsset(mCurrentBalanceString);
			}
			
			if(labelName == null)
			{
				mCurrentBalanceString = null;
				mBalance = null;
				mCustomerId = null;
				return;
			}
			
			mCustomerId = customerId.ToString();
			mLabelName = labelName;
			mCurrentBalanceString = "customerBalance_" + mLabelName + "_" + mCustomerId;
			RequestAssset(mCurrentBalanceString);
		}

		public void NotifyAssetCache(string id, decimal rate, DateTime time)
		{
			AssetTrack track;
			if(!mAssetTracks.TryGetValue(id, out track))
				return;
			
			track.EnsureRate(rate, time);
		}
		
		public decimal? Balance
		{
			get {
				// After a source change, the previous balance is reported until a new one arrives.
				if(mCurrentBalanceString == null)
					return null;
				return mBalance;
			}
		}
		
		public void ClearFactory ()
		{
		}
		
		public PrivotiaApplicationBase Game
		{
			get { return mGame; }
		}
		
		/// <summary>
		/// Pumps the socket client and restarts the connection once a failed attempt is more than
		/// five seconds old.
		/// </summary>
		public void Update()
		{
			if(mClient != null)
				mClient.Update();
			
			if(mLastAttemptTime != null )
			{
				if(DateTime.UtcNow.Subtract((DateTime)mLastAttemptTime).TotalSeconds > 5)
				{
					mLastAttemptTime = null;
					Start();
				}
			}
		}
		
		/// <summary>
		/// Returns null until a label name is set. The returned entry is not subscribed until its
		/// OnStart calls AddListener.
		/// </summary>
		public GameStreamingAsset Create(int assetId, string asset_string, string tagName)
		{
			if(mLabelName == null)
			{
				return null;
			}
			
			GameStreamingAsset res = null;
				
				GameAssetInfo info = new GameAssetInfo(assetId, asset_string, null, tagName);
				
				res = new GameStreamAssetEntry(info, this);

			return res;
		}
		
		public void Start()
		{
			mGame.StartCoroutine(StartInternal());
		}
		
		
		string fixUrl (string urlstr)
		{
			if (urlstr.StartsWith ("//")) {
				urlstr = "http:" + urlstr;
			}
			return urlstr;
		}
		
		private System.Collections.IEnumerator StartInternal()
		{
			GameLogger.DebugLog("streamer attempt");
			System.Uri url = null;
			
			// Uses the URL at mCurrentAttempt; if that URL is invalid, the error is logged and the
			// attempt ends with no retry scheduled.
			string urlstr = fixUrl(mStreamerUrl[mCurrentAttempt]);
			GameLogger.DebugLog("streamer url", urlstr);
			try
			{
				url = new System.Uri(urlstr);
			}catch
			{
				GameLogger.ErrorLog("Streamer Error : " + mStreamerUrl[mCurrentAttempt]);
				url = null;
			}
			
			if(url == null)
			{
				GameLogger.ErrorLog("Streamer Error");
				yield break;
			}
			if(mClient != null)
			{
				mClient.Close ();
				mClient = null;

				GameLogger.ErrorLog("client not null");

				GameLogger.LogSystemInfo();
			}
			
			RequestAssset("time");
			mClient = new Client(urlstr);
			mClient.Opened += SocketOpened;
			mClient.SocketConnectionClosed += SocketClosed;
			mClient.Message += SocketMessage;
			mClient.Error += SocketError;
			mClient.SocketConnectionClosed += SocketClosed;
			
			mClient.Connect ();

		}
		
		/// <summary>
		/// Logs the error, tears down the client, records the failure time and moves to the next
		/// URL, wrapping around: with three URLs, index 2 goes to 0. Update then reconnects after
		/// five seconds.
		/// </summary>
		void SocketError (object sender, ErrorEventArgs args)
		{
			if (args.Message != null) 
			{
				GameLogger.ErrorLog("Streamer Error " + args.Message);
			} 
			else 
			{
				GameLogger.ErrorLog("Streamer Error ");
			}
			
			if(args.Exception != null)
			{
				GameLogger.ErrorLog(args.Exception.ToString());
			}
			mClient.Close ();
			mClient.Dispose();
			mClient = null;
			
			mLastAttemptTime = DateTime.UtcNow;
			mCurrentAttempt = (mCurrentAttempt + 1) % mStreamerUrl.Length;
		}
		
		public bool End ()
		{
			if(mClient != null)
			{
				try
				{
					mClient.Close ();
					mClient.Dispose();
					mClient = null;
				}
				catch
				{
				}
				
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Creates a track on first use and subscribes its ID with the server; later calls for the
		/// same AssetId reuse that track.
		/// </summary>
		private AssetTrack GetAssetTrack(GameStreamingAsset asset)
		{
			AssetTrack track = null;
			if(!mAssetTracks.TryGetValue(asset.AssetId, out track))
			{
				track = new AssetTrack();
				track.AssetId = asset.AssetIntId;
				track.AssetString = asset.AssetId;
				
				mAssetTracks.Add(asset.AssetId, track);
				RequestAssset(asset.AssetId);
				
			}
			
			return track;
		}
		
		public ICurrentRate AddListener(GameStreamingAsset asset)
		{
			var track = GetAssetTrack(asset);
			
			track.mListeners.Add(new WeakReference(asset));
			
			return track;
		}
		
		/// <summary>
		/// Removes the first entry that is either dead or refers to this asset, then stops; the
		/// track itself stays even with no listeners.
		/// </summary>
		public void RemoveListener(GameStreamingAsset asset)
		{
			AssetTrack track = null;
			if(!mAssetTracks.TryGetValue(asset.AssetId, out track)) 
			{
				return;
			}
			
			int index = -1;
			
			for (int i = 0; i < track.mListeners.Count; i++) 
			{
				if(!track.mListeners[i].IsAlive || object.ReferenceEquals(track.mListeners[i].Target, asset))
				{
					track.mListeners.RemoveAt(i);
					return;
				}
			}
		}
		
		private void SocketMessage (object sender, MessageEventArgs e)
		{
			if (LogManager.ShouldLogStreamer && e.Message != null) {
				
				if (e.Message.Event != null) {
					GameLogger.DebugLog (e.Message.Event);
				}
				if (e.Message.MessageText != null) {
					GameLogger.DebugLog (e.Message.MessageText);
				}
			}
			
			if(e.Message != null && e != null)
			{
				if(e.Message.Event == "update")
				{
					foreach (JsonData json in e.Message.Json.args) 
					{
						var core_dict = json.AsDictionary();
						
						foreach (var i in core_dict) 
						{
							if(mAssetTracks.ContainsKey(i.Key))
							{
								var track = mAssetTracks[i.Key];
								
								
								var asset_dict = i.Value.AsDictionary();	
								
								
								// Keys containing "forex" are expected to lack lastUpdated; for
								// all other keys, an update without it is skipped.
								bool hasLastUpdate = true;
								if(i.Key.ToLower().Contains("forex"))
									hasLastUpdate = false;
								
								bool hasPricingRate = asset_dict.Keys.Contains("pricingRate");

								bool hasRate = asset_dict.Keys.Contains("rate");

								if(hasRate || hasPricingRate)
								{
									if(hasLastUpdate && !asset_dict.Keys.Contains("lastUpdated"))
										continue;
									
									TimeMeasurement.StreamerMessaged(track.AssetString);
									var rate = new decimal(0);
									
									string str_pricing_rate = "pricingRate";
									
									if(!hasPricingRate)
									{
										GameLogger.ErrorLog("take rate");
										str_pricing_rate = "rate";
									}
									
									
									if(decimal.TryParse((string)asset_dict[str_pricing_rate], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out rate))
									{
										
										// Time comes from the platform clock unless lastUpdated
										// gives H:m:s, which replaces the time of day on the same
										// UTC date; for example, 14:30 now and "9:5:3" give
										// 09:05:03.
										var time = mTime.UtcNow;
										
										if(hasLastUpdate)
										{
											var upd = DateTime.SpecifyKind(DateTime.ParseExact((string)asset_dict["lastUpdated"], "H:m:s",null), DateTimeKind.Utc);
											time = new DateTime(time.Year, time.Month, time.Day, upd.Hour, upd.Minute, upd.Second, DateTimeKind.Utc);
										}
										
										// An update for a track with no listeners or cache
										// requests unsubscribes and deletes the track instead of
										// recording the point.
										if(!track.IsActive)
										{
											
											track.ResetRate();
											RemoveAsset(track.AssetString);
											mAssetTracks.Remove(track.AssetString);
										}
										else
										{
											track.AddPoint(new GraphPoint (rate, time), mHistoryMaxSize);
										}
									}
								}
								
							}
								else if(mCurrentBalanceString != null && i.Key.ToLower() == mCurrentBalanceString.ToLower())
							{
								// Keys match the balance string ignoring case; a balance that
								// fails to parse is logged and the old value is kept.
								var asset_dict = i.Value.AsDictionary();	
								if(asset_dict.Keys.Contains("balance"))
								{
									TimeMeasurement.StreamerMessaged(i.Key);

									decimal balance;
									if(decimal.TryParse((string)asset_dict["balance"], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out balance))
									{
										mBalance = balance;
									}
									else
									{
										GameLogger.ErrorLog("balance parse error");
									}
								}
							}
							else
							{
								long timestamp;
								if(i.Key.ToLower() == "time" && i.Value.IsString && long.TryParse((string)i.Value, out timestamp))
								{
									UnixTimeStamp = timestamp;
									if(TimeUpdated != null)
										TimeUpdated();
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Emits "add" immediately only when connected and opened; in either case the ID joins
		/// mActive once, so SocketOpened resends it after a reconnect.
		/// </summary>
		private void RequestAssset(string id)
		{
			lock(mLock)
			{
				if(mClient != null && mOpened && mClient.IsConnected)
				{
					GameLogger.DebugLog("Emit " + id);
					mClient.Emit("add", new string[] { id });
					TimeMeasurement.AddAssetToStreamingDictionary(id, DateTime.UtcNow.Ticks);
				}
				
				if(!mActive.Contains(id))
				{
					mActive.Add(id);
				}
			}
		}

		/// <summary>
		/// Emits "remove" when connected, and always drops the ID from mActive so it is not
		/// resubscribed.
		/// </summary>
		private void RemoveAsset(string id)
		{
			if(mClient != null && mClient.IsConnected)
			{
				if(LogManager.ShouldLogStreamer)
				{
					GameLogger.DebugLog("asset unsubscribed " + id);
				}
				mClient.Emit("remove", new string[] { id });
				TimeMeasurement.RemoveAssetFromStreamingDictionary(id);
			}
			
			mActive.Remove(id);
		}
		
		private void SocketClosed(object sender, EventArgs e)
		{
			lock(mLock)
			{
				mOpened = false;
			}
		}
		
		/// <summary>
		/// Resubscribes every remembered ID in a single "add" emit, which restores subscriptions
		/// after a reconnect.
		/// </summary>
		private void SocketOpened(object sender, EventArgs e)
		{
			mOpened = true;
			
			GameLogger.Log("Add Enter");
			
			lock(mLock)
			{
				if(LogManager.ShouldLogStreamer)
				{
					for (int i = 0; i < mActive.Count; i++) 
					{
						GameLogger.DebugLog("Emit" + mActive[i]);
					}
				}
				
				if(mActive.Count > 0)
				{
					mClient.Emit("add", mActive.ToArray());
				}
			}
		}
		
		public long UnixTimeStamp {get; private set;}

	}
}
