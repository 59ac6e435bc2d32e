/*
 * Fetches syndication feeds over HTTP, parses them and caches parsed documents per URL for five
 * minutes. RequestSyndication answers from the cache when a fresh entry exists; otherwise it sends
 * a GET and parses the result on a thread-pool worker. Finished requests, successful or failed, go
 * onto a concurrent queue, and Update runs their callbacks, at most three per call. Callbacks for
 * fetched feeds therefore run on the thread that calls Update, not on the network or pool thread.
 * Connection initialization, login and logout each raise RefreshSyndicationFeed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Spot.Http;
using UnityEngine;

namespace AssemblyCSharp
{
	public class AppSyndicationReaderModel : AppInnerModelBase
	{
		private AppGlobalSyndicationParser mParser = new AppGlobalSyndicationParser();
		
		/// <summary>
		/// Keyed by the lowercased request URL. It is locked on itself because the pool worker
		/// writes to it while RequestSyndication reads.
		/// </summary>
		private Dictionary<string, AppSyndicationDocument> mDocumentCache = new Dictionary<string, AppSyndicationDocument>();
		
		private TimeSpan mExpiryTime = TimeSpan.FromMinutes(5);
		
		/// <summary>
		/// Carries finished requests from the network callback and pool workers to Update.
		/// </summary>
		private ConcurrentQueue<RequestEntry> mPost = new ConcurrentQueue<RequestEntry>();
		
		private class RequestEntry
		{
			public AppSyndicationRequest Request;
			public Action<AppSyndicationRequest> Callback;
		}
		
		public event Action RefreshSyndicationFeed;
		
		public AppSyndicationReaderModel (AppMainModel mainModel) : base (mainModel)
		{
			mainModel.Connection.OnInitialized += (sender, e) => 
			{
				initialized();
			};
			
			mainModel.Connection.OnLoggedIn += (object sender, PlatformLoggedInEventArgs e) => 
			{
				initialized();
			};
			
			mainModel.Connection.OnLoggedOut += (object sender, EventArgs e) => 
			{
				initialized();
			};
		}
		
		private void initialized()
		{
			if (RefreshSyndicationFeed != null)
			{
				RefreshSyndicationFeed();
			}
		}
		
		/// <summary>
		/// Hook for subclasses to pick a parser from the raw data; this base version always returns
		/// the shared parser.
		/// </summary>
		protected virtual IAppSyndicationParser SelectParser(string data)
		{
			return mParser;
		}
		
		public IEnumerable<AppSyndicationDataObject> GetAvailableSyndications()
		{
			string language = MainModel.Connection.CurrentLanguage;
			return MainModel.Config.GetAvailableSyndications(language);
		}
		
		public void RequestSyndication(AppSyndicationRequest request, Action<AppSyndicationRequest> callback)
		{
			if (request == null)
			{
				return;
			}
			
			AppSyndicationDocument doc;
			bool found;
			lock (mDocumentCache)
			{
				// Lowercasing means URLs that differ only in case share one cache entry.
				found = mDocumentCache.TryGetValue(request.RequestUrl.ToLower(), out doc);
			}
			if (found)
			{
				// A document parsed 4 minutes ago is served here, with the callback invoked
				// synchronously; one parsed 6 minutes ago is fetched again. Stale entries are not
				// removed but are overwritten once the new fetch parses.
				if (DateTime.UtcNow - doc.ParseDate < mExpiryTime)
				{
					request.Errors = null;
					request.Result = doc;
					if (callback != null)
					{
						callback(request);
					}
					return;
				}
			}
			
			Request req = null;
			// If the request cannot be built, the error is reported synchronously through the
			// callback, not through the queue.
			try
			{
				req = new Request("GET", request.RequestUrl);
				req.DontValidateCertificate = false;
			}
			catch (Exception exc)
			{
				request.Errors = exc.Message;
				request.Result = null;
				if (callback != null)
				{
					callback(request);
				}
				return;
			}
			
			var entry = new RequestEntry();
			entry.Request = request;
			entry.Callback = callback;
			req.Send(Result, entry);
		}
		
		private void Result(string data, string error, object state)
		{
			var entry = state as RequestEntry;
			// Transport errors skip parsing and are queued immediately with a null result.
			if (error != null)
			{
				entry.Request.Errors = error;
				entry.Request.Result = null;
				mPost.Enqueue(entry);
				return;
			}
			
			ThreadPool.QueueUserWorkItem((t) =>
			{
				var parser = SelectParser (data);
				AppSyndicationDocument parsed = null;
				try
				{
					parsed = parser.ParseDocument (entry.Request.RequestUrl, data);
				}
				catch (Exception exc)
				{
					// Falls back to a fixed message if the exception has none.
					string err = exc.Message ?? "Parse Error";
					
					entry.Request.Errors = err;
					entry.Request.Result = null;
					mPost.Enqueue(entry);
					return;
				}
				
				// cache for the future
				lock (mDocumentCache)
				{
					mDocumentCache[entry.Request.RequestUrl.ToLower()] = parsed;
				}
				
				entry.Request.Errors = null;
				entry.Request.Result = parsed;
				mPost.Enqueue(entry);
			});
		}
		
		public override void Update ()
		{
			base.Update ();
			
			RequestEntry requestEntry;
			// Capping callbacks at three per Update spreads a burst of completions over several
			// calls; the remaining entries wait for later calls.
			for (int i = 0; i < 3; ++i)
			{
				if (!mPost.TryDequeue(out requestEntry))
				{
					break;
				}
				
				if (requestEntry.Callback != null)
				{
					requestEntry.Callback(requestEntry.Request);
				}
			}
		}

		public override void InnerInitialize ()
		{
		}
	}
}
