/*
 * Holds an asset's id, name and tailDigits, either from the three-argument constructor or left
 * null by the parameterless one. IsValid reports whether all three are present.
 */
namespace AssemblyCSharp
{
    public class AppAssetIdData : IJsonParsable
    {
        public AppAssetIdData()
        {
        }

        public AppAssetIdData(int? id, string name, int? tailDigits)
        {
            this.id = id;
            this.name = name;
            this.tailDigits = tailDigits;
        }

        /// <summary>
        /// Returns true only when id, name and tailDigits are all non-null. An empty name still
        /// counts as present.
        /// </summary>
        public bool IsValid()
        {
            if (id == null)
            {
                return false;
            }

            if (name == null)
            {
                return false;
            }

            if (tailDigits == null)
            {
                return false;
            }

            return true;
        }

        public int? id { get; private set; }

        public string name { get; private set; }

        public int? tailDigits { get; private set; }
    }
}
