/*
 * Base result holding a status string, a result string and raw JSON errors. The account, bmo
 * payout and fund result classes derive from it to add their own fields.
 */
using LitJson;

namespace AssemblyCSharp
{
	public class PlatformStringResult : IJsonParsable
	{
        public PlatformStringResult()
		{
		}
		public string  status { get; private set;}
        public string result { get; private set; }
        public JsonData errors { get; private set; }
    }
}
