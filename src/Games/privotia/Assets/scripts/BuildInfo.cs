/*
 * Holds fixed build constants and reads or stores the UI language, preferring a value saved in
 * PlayerPrefs over the system culture.
 */
using UnityEngine;
using System.Globalization;

namespace AssemblyCSharp
{
	public class BuildInfo
	{
		public const string BuildId = "1.0.0";
		public const string Platform = "standalone";
		public const string ScreenSize = "handset";
		public const string Orientation = "portrait";

		public BuildInfo ()
		{
		}

		public static string GetLangInfo()
		{
			if(PlayerPrefs.HasKey("lang"))
				return PlayerPrefs.GetString("lang");
			// With nothing saved, this falls back to the current culture's two-letter code, such
			// as "en".
			return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
		}
		
		public static void SetLangInfo(string lang)
		{
			PlayerPrefs.SetString("lang", lang);
		}
	}
}
