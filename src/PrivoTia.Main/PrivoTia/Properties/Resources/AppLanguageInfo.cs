/*
 * Pairs a language code with the name of its icon drawable; both are fixed at construction.
 */
namespace AssemblyCSharp
{
    public class AppLanguageInfo
    {
        public string TwoLetterCode { get; private set; }
        public string DrawableName { get; private set; }

        public AppLanguageInfo(string twoLetterCode, string drawableName)
        {
            TwoLetterCode = twoLetterCode;
            DrawableName = drawableName;
        }
    }
}
