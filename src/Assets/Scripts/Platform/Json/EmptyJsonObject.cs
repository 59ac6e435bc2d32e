/*
 * Declares no members, so as an IJsonParsable it carries nothing beyond the interface itself.
 */
using LitJson;

namespace AssemblyCSharp
{
    public class EmptyJsonObject : IJsonParsable
    {
    }
}
