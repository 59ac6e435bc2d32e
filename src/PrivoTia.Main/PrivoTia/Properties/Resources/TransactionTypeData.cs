/*
 * Transaction type filter pairing a display term with post data; Text returns the term, so GUI
 * text consumers show that term.
 */
namespace AssemblyCSharp
{
    public class TranscationTypeData : IGUITextEnabled
    {
        public string Term { get; private set; }
        public string PostData { get; private set; }

        public TranscationTypeData(string term, string postData)
        {
            Term = term;
            PostData = postData;
        }

        public string Text
        {
            get
            {
                return Term;
            }
        }
    }
}
