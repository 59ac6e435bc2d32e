/*
 * Key-value language resource that adds values, starts, looks up keys and tests for them.
 */
using System;

namespace AssemblyCSharp
{
	public interface IGameLanguageResource{
		void AddValue(String key, String value);
		void OnStart();
		String GetByKey(String key);
		bool HasKey( String key );
	}
}
