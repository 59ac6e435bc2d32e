/*
 * Game name constants and their mapping to mobile names; the private constructor prevents
 * instances.
 */
namespace AssemblyCSharp
{
	public class PlatformGameNames
	{
		public const string BinaryGame = "binary";
		public const string Forex = "forex";
		public const string Ladder = "ladder";
		public const string LongTerm = "longTerm";
		public const string Pairs = "pairs";
		public const string SixtySeconds = "sixtySeconds";
		
		private PlatformGameNames ()
		{
		}
		
		/// <summary>
		/// Binary maps to "binaryOption" and sixty seconds to "sixtySec". Pairs, long term and
		/// ladder map to themselves, and any other name, forex included, is returned unchanged.
		/// </summary>
		public static string MapToMobile(string gameName)
		{
			switch (gameName)
			{
			case BinaryGame:
				gameName = "binaryOption";
				break;
			case SixtySeconds:
				gameName = "sixtySec";
				break;
			case Pairs:
				gameName = Pairs;
				break;
			case LongTerm:
				gameName = LongTerm;
				break;
			case Ladder:
				gameName = Ladder;
				break;
			}
			return gameName;
		}
	}
}
