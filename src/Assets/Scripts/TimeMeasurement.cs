/*
 * Records when server requests and streamer subscriptions start, and reports to the server log
 * when the matching response or message arrives late. The public recording methods only enqueue
 * closures, and Update runs them, so the dictionaries are changed only on whichever thread calls
 * Update. Start creates the dictionaries and must run before the first queued closure executes.
 * Start times are DateTime.UtcNow ticks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AssemblyCSharp {
    public class TimeMeasurement {
		//Collection for the server and streamer timing
		private static Dictionary<String, long> mStreamingTimingDictionary;
		private static Dictionary<long, long> mServerTimingDictionary;
		private static float mLastTimeCheckedTiming;
		private const float mTimeToCheckTiming = 20f; //time to check if something is delayed
		private const long TimeToLogIfNoResponseFromServer = 60;
		private const long TimeToLogIfNoMassageFromStreamer = 30;
		public static void Start () {
			mStreamingTimingDictionary = new Dictionary<string, long> ();
			mServerTimingDictionary = new Dictionary<long, long> ();
		}
		
		private static ConcurrentQueue<Action> mPostQueue = new ConcurrentQueue<Action>();
		
		public static void Update() {
			Action dequeueCommand;
            // At most ten queued actions run per call, and the rest wait for the next Update.
            var preEmptCommands = 10;
			while (preEmptCommands > 0 && mPostQueue.TryDequeue(out dequeueCommand)) {
				preEmptCommands--;
				dequeueCommand();
			}
		}
	   
		public static void ServerRequestSent(long id) {
			mPostQueue.Enqueue (delegate() {
				// A repeated id keeps its first send time.
				if(!mServerTimingDictionary.ContainsKey(id)){
					mServerTimingDictionary.Add(id,DateTime.UtcNow.Ticks);
				}
			});
		}
		
		public static void StreamerMessaged(string id) {
			mPostQueue.Enqueue (delegate() {
				// Reports only if more than 60 seconds (TimeToLogIfNoResponseFromServer) have
				// passed. The entry is removed either way, so the id is measured again only after
				// it is re-added.
				if(mStreamingTimingDictionary.ContainsKey(id)){
					long lastTimeTaken = mStreamingTimingDictionary[id];
					mStreamingTimingDictionary.Remove(id);
					if(CheckResponseTimeInvalid(lastTimeTaken,TimeToLogIfNoResponseFromServer)){
						GameLogger.ReportToServer("streamer delayed","error waiting for "+GetTimeInMs(lastTimeTaken) + " for streamer response", GameLogger.LogLevel_LongStreamerRespond, false);
					}
				}
			});
		}
		
		public static void ServerResponsed(long id) {
			mPostQueue.Enqueue (delegate() {
				// A response with no recorded request is ignored. The matched entry is removed, so
				// a second response with the same id is ignored too.
				if(mServerTimingDictionary.ContainsKey(id)){
					long lastTimeTaken = mServerTimingDictionary[id];
					mServerTimingDictionary.Remove(id);
					if(CheckResponseTimeInvalid(lastTimeTaken,TimeToLogIfNoResponseFromServer)){
						GameLogger.ReportToServer("server delayed","error waiting for "+GetTimeInMs(lastTimeTaken) + " seconds for server response", GameLogger.LogLevel_LongServerRespond, false);
					}
				}
			});
		}
		
		private static void CheckServerTime(){
			foreach (KeyValuePair<long, long> dicItem in mServerTimingDictionary) {
				if (Time.time - dicItem.Value > TimeToLogIfNoResponseFromServer) {
					GameLogger.ReportToServer("server delayed","error waiting more than "+ TimeToLogIfNoResponseFromServer +" seconds for server response", GameLogger.LogLevel_LongServerRespond, false);
					mServerTimingDictionary.Remove(dicItem.Key);
				}
			}
		}

		public static void RemoveAssetFromStreamingDictionary(String id) {
			mPostQueue.Enqueue (delegate() {
				if(mStreamingTimingDictionary.ContainsKey(id)){
					mStreamingTimingDictionary.Remove(id);
				}
			});
		}

		/// <summary>
		/// The time must be in DateTime ticks, because the late check subtracts it from
		/// DateTime.UtcNow.Ticks. An id already present keeps its original time.
		/// </summary>
		public static void AddAssetToStreamingDictionary(String id, long time) {
			mPostQueue.Enqueue (delegate() {
				if(!mStreamingTimingDictionary.ContainsKey(id)){
					mStreamingTimingDictionary.Add(id,time);
				}
			});
		}
		
		/// <summary>
		/// Converts the ticks elapsed since the stored value into whole milliseconds.
		/// </summary>
		private static long GetTimeInMs(long value){
			return (long)TimeSpan.FromTicks(DateTime.UtcNow.Ticks - value).TotalMilliseconds; 
		}
		
		
		private static bool CheckResponseTimeInvalid(long value, long maxTime){
			// A tick is 100 ns, so 10,000,000 ticks make a second. Example: maxTime 60 gives a
			// limit of 600,000,000 ticks.
			if(DateTime.UtcNow.Ticks - value> maxTime * 10000000) { 
				return true;
			}
			return false;
		}

		
		private static void CheckStreamerTime(){
			
		}
	}
}
