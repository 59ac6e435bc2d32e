/*
 * Keeps one process-wide table of display terms keyed by trimmed lowercase strings, filled from
 * JSON and read by key lookup. FeedJson splits the top-level JSON object into a site section, a
 * mobileApps section and a downloadApp section, then merges them in that order, so later sections
 * win on equal keys. GetVaulueByKey and HasKey read the same static dictionary, which stays null
 * until the first FeedJson call, so lookups made before feeding fall back to the key itself.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace AssemblyCSharp
{
	public class Terms
	{
		/// <summary>
		/// Shared by all callers and never cleared, so each further FeedJson call merges into and
		/// overwrites the existing entries.
		/// </summary>
		static Dictionary< string, string > mTerms;
		public Terms ()
		{
		}

		public static void FeedJson(JsonData json){
			if (mTerms == null)
				mTerms = new Dictionary<string, string> ();
			IDictionary <string, JsonData> data = json.AsDictionary ();
			IDictionary <string, JsonData> mobileApps = null;
			IDictionary <string, JsonData> downLoadApp = null;
			IDictionary <string, JsonData> sitesTerms = null;
			

			// Any top-level key other than the two named ones is taken as the site section; with
			// several such keys only the last one iterated is kept, and any entry whose conversion
			// to a dictionary throws is skipped silently.
			foreach (KeyValuePair <string, JsonData> kv in data ) {
				try{
					if (kv.Key == "mobileApps"){
						mobileApps = kv.Value.AsDictionary();

					} else if (kv.Key == "downloadApp"){
						downLoadApp = kv.Value.AsDictionary();
					}else {
						sitesTerms = kv.Value.AsDictionary();
					}
				} catch (Exception){}
			}

			// Merge order is site, then mobileApps, then downloadApp; if "title" appears in both
			// the site and downloadApp sections, the downloadApp value is the one that stays.
			if(sitesTerms != null){
				foreach (KeyValuePair <string, JsonData> kv in sitesTerms) {
					try{
						// Keys are trimmed and lowercased, so " Login" and "login" share one
						// entry, and values are stored trimmed.
						if(mTerms.ContainsKey(kv.Key.Trim().ToLower())){
							mTerms [kv.Key.Trim().ToLower()] = kv.Value.ToString ().Trim();
						}else{
							mTerms.Add (kv.Key.Trim().ToLower(), kv.Value.ToString().Trim());
						}
					}catch(Exception ex){
						GameLogger.ErrorLog ("Terms: cannot parse message as dictionary. " + ex);
					}
				}
			
			}
			if(mobileApps != null){
				foreach (KeyValuePair <string, JsonData> kv in mobileApps) {
					try{
						if(mTerms.ContainsKey(kv.Key.Trim().ToLower())){
							mTerms [kv.Key.Trim().ToLower()] = kv.Value.ToString ().Trim();
						}else{
							mTerms.Add (kv.Key.Trim().ToLower(), kv.Value.ToString().Trim());
						}
					}catch(Exception ex){
						GameLogger.ErrorLog ("Terms: cannot parse message as dictionary. " + ex);
					}
				}

			}
			if(downLoadApp != null){
				foreach (KeyValuePair <string, JsonData> kv in downLoadApp) {
					try{
						if(mTerms.ContainsKey(kv.Key.Trim().ToLower())){
							mTerms [kv.Key.Trim().ToLower()] = kv.Value.ToString ().Trim();
						}else{
							mTerms.Add (kv.Key.Trim().ToLower(), kv.Value.ToString().Trim());
						}
					}catch(Exception ex){
						GameLogger.ErrorLog ("Terms: cannot parse message as dictionary. " + ex);
					}
				}
				
			}
		}

		public static string GetVaulueByKey(string key)
		{

			// An entry whose value is blank counts as missing here, although HasKey still reports
			// it; the fallback returns the trimmed key with its original case, so " Deposit "
			// yields "Deposit", and a null key throws on Trim.
			if (mTerms != null && mTerms.ContainsKey(key.Trim().ToLower()) && mTerms[key.Trim().ToLower()].Trim().Length > 0  ) {
				// key is in the terms, and the value is not empty;
				return mTerms [key.Trim ().ToLower ()];
			}
			// key is not in the terms, or the terms are empty / not parsed
			return key.Trim ();
		}


		/// <summary>
		/// Returns true for any stored key, even one with a blank value that GetVaulueByKey treats
		/// as absent.
		/// </summary>
		public static bool HasKey(string key)
		{
			return mTerms != null && mTerms.ContainsKey (key.Trim().ToLower());
		}

		/// <summary>
		/// Log the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		static void Log(string key){
			// test print
			string s = "mTerms != null:";
			s += (mTerms != null).ToString ();
			// Writes through ErrorLog only when the normalized key is present.
			if (mTerms != null) {
				s += " mTerms.ContainsKey(" + key.Trim ().ToLower () + "):" + mTerms.ContainsKey (key.Trim ().ToLower ());
				if (mTerms.ContainsKey (key.Trim ().ToLower ())) {
					s += " mTerms[" + key.Trim ().ToLower () + "]:" + mTerms [key.Trim ().ToLower ()];
					GameLogger.ErrorLog (s);
				}
			}
		}
	}//Terms
}
