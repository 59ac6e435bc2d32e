/*
 * Immutable pair of a language code and a session string, exposed through lower-case property
 * names.
 */
namespace AssemblyCSharp
{
    public class AppMyAccountDataRequest
    {
        public AppMyAccountDataRequest(string langCode, string session) {
            lang = langCode;
            spotSession = session;
        }
        public string lang { get; private set; }
        public string spotSession { get; private set; }

    }
}
