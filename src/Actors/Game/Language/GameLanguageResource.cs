/*
 * Base for language tables. Subclasses fill a string dictionary through AddValue, and lookups
 * check that table first and Terms second.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public abstract class GameLanguageResource : IGameLanguageResource
	{
		Dictionary<string, string> mStrings;
		
		protected GameLanguageResource (Dictionary<string, string> strings)
		{
			mStrings = strings;	
		}
		
		public void AddValue (string key, string value)
		{
			// Dictionary.Add throws when the key is already present.
			mStrings.Add (key, value);
		}
		
		#region IGameLanguageResource implementation
		public virtual void OnStart ()
		{
			
		}
		
		public string GetByKey (string key)
		{
			string value;
			if (mStrings.TryGetValue (key, out value))
				return value;
			return Terms.GetVaulueByKey(key);
		}
		
		public bool HasKey (string key)
		{
			// True when either the table or Terms knows the key.
			return mStrings.ContainsKey (key) || Terms.HasKey(key);
		}
		#endregion


	}
}
