/*
 * Serves language terms through IGameLanguageResource by delegating to Terms. The constructor
 * feeds the JSON in AllTerms of the given platform terms into Terms, and GetByKey and HasKey
 * answer from Terms.
 */
using System.Collections.Generic;

using LitJson;

namespace AssemblyCSharp
{
    public class AppTermsLanguageSource : IGameLanguageResource
    {
        private Dictionary<string, string> mTerms = new Dictionary<string, string>();

        public AppTermsLanguageSource(AppPlatformTerms terms)
        {
            // A null argument skips feeding Terms altogether.
            if (terms == null)
            {
                return;
            }

            JsonData terms_collection = terms.AllTerms;

            Terms.FeedJson(terms_collection);
        }

        public void AddValue(string key, string value)
        {
            // Stores into mTerms, where Dictionary.Add throws on a duplicate or null key.
            mTerms.Add(key, value);
        }

        public void OnStart()
        {
        }

        public string GetByKey(string key)
        {
            return Terms.GetVaulueByKey(key);
        }

        public bool HasKey(string key)
        {
            return Terms.HasKey(key);
        }
    }
}
