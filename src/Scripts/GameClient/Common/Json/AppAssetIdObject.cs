/*
 * Wraps an AppAssetIdData under data. IsValid is false when data is missing and otherwise follows
 * data's own check of id, name and tailDigits.
 */
namespace AssemblyCSharp
{
    public class AppAssetIdObject : IJsonParsable
    {
        public AppAssetIdObject()
        {
        }

        public bool IsValid()
        {
            if (data == null)
            {
                return false;
            }

            return data.IsValid();
        }

        public AppAssetIdData data { get; private set; }
    }
}
