/*
 * Holds e-mail, names, country code and phone for a customer details request, with a validity
 * result computed once and cached. Errors, FieldErrors and IsSucceful are writable for the outcome
 * and do not affect that cache.
 */
using System;

using LitJson;


namespace AssemblyCSharp
{
    public class AppCustomerDetailsDataRequest
    {
        public AppCustomerDetailsDataRequest(string email, string first, string last, string countryCode, string phone)
        {
            Email = email;
            FirstName = first;
            LastName = last;
            CountryCode = countryCode;
            Phone = phone;
        }

        /// <summary>
        /// The null checks come first, so the Trim calls below never see null. Each field must then
        /// contain a non-whitespace character, so a Phone of "  " fails.
        /// </summary>
        private bool InnerIsValid()
        {
            if (Email == null || FirstName == null || LastName == null || Phone == null || CountryCode == null) 
            {
                return false;
            }

            if (Email.Trim().Length == 0)
            {
                return false;
            }

            if (FirstName.Trim().Length == 0)
            {
                return false;
            }

            if (LastName.Trim().Length == 0)
            {
                return false;
            }

            if (Phone.Trim().Length == 0)
            {
                return false;
            }

            if (CountryCode.Trim().Length == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Null until the first IsValid call stores the InnerIsValid result. The inputs have
        /// private setters assigned only in the constructor, so the cached value cannot go stale.
        /// </summary>
        private bool? mValid = null;

        public bool IsValid()
        {
            if (!mValid.HasValue)
            {
                mValid = InnerIsValid();
            }

            return mValid.Value;
        }

        // Personal Details
        public string Email { get; private set; }
        public string FirstName { get; private set; }
        public string LastName { get; private set; }

        // Address Details
        public string CountryCode { get; private set; }
        public string Phone { get; private set; }

        public string Errors { get; set; }

        public JsonData FieldErrors { get; set; }

        public bool IsSucceful { get; set; }
    }

}
