/*
 * Mutable pair of a term and its data string, both settable.
 */
namespace AssemblyCSharp
{
    public class AppPresentableData
    {
        public string Term { get; set; }
        public string Data { get; set; }

        public AppPresentableData(string term, string data)
        {
            Term = term;
            Data = data;
        }
    }
}
