/*
 * Receipt request for a transaction id and type; the receipt arrives as raw LitJson data, along
 * with any errors.
 */
using System;

using LitJson;

namespace AssemblyCSharp
{
    public class AppTransactionReciptData
    {
        public string Type { get; private set; }
        public string Id { get; private set; }

        public JsonData Recipt { get; set; }

        public string Errors { get; set; }

        public AppTransactionReciptData(string id, string type)
        {
            Id = id;
            Type = type;
        }
    }
}
