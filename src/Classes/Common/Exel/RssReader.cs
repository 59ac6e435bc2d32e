/*
 * Declares the class RssReader, which has no members.
 */
namespace AssemblyCSharp
{
    public class RssReader
    {
    }

}
