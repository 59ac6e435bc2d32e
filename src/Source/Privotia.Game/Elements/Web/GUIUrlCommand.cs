/*
 * Declares GUIUrlCommand, which has no state or behaviour beyond a parameterless constructor. The
 * aliases above map URL names onto string, key/value pair and string dictionary types.
 */
using System;
using UnityEngine;
using LitJson;
using UrlQueryParameter = System.Collections.Generic.KeyValuePair<string, string>;
using BaseUrl = System.String;
using urlParameters = System.Collections.Generic.Dictionary<string, string>;
using urlAndParameters = System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.Dictionary<string, string>>;

namespace AssemblyCSharp
{
    public class GUIUrlCommand{
        public GUIUrlCommand(){
        }
    }
}
