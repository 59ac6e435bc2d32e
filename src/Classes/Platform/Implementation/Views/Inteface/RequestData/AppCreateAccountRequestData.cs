/*
 * Holds the inputs of an account sign-up request, fixed at construction, plus writable result
 * members: Message, HasError, NewCustomerId, IsRegulation and the public Errors field. The class
 * performs no validation of its own.
 */
using System.Collections.Generic;

using LitJson;

namespace AssemblyCSharp
{
    public class AppCreateAccountRequestData
    {
        public string Gender { get; private set; }
        public string PersonalId { get; private set; }
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string Email  { get; private set; }
        public string Password  { get; private set; }
        public string RepeatPassword  { get; private set; }
        public string Captcha  { get; private set; }
        public string PhonePrefix  { get; private set; }
        public string PhoneArea  { get; private set; }
        public string Phone  { get; private set; }
        public string CountryCode  { get; private set; }
        public string Currency  { get; private set; }
        public string SubCampaign  { get; private set; }
        public string CampaignId  { get; private set; }
        public bool AccpetTerms  { get; private set; }
        public string Language  { get; private set; }
        /// <summary>
        /// Day, Month and Year are kept as given strings, with no parsing or range check.
        /// </summary>
        public string Day  { get; private set; }
        public string Month  { get; private set; }
        public string Year  { get; private set; }

        /// <summary>
        /// Extra key/value pairs, stored as the reference passed in, so a lazy sequence is
        /// enumerated each time it is read.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> ForcedFields { get; private set; }

        public string Message { get; set; }
        public bool HasError { get; set; }
        public int? NewCustomerId { get; set; }
        public bool IsRegulation { get; set; }
       
        /// <summary>
        /// A public field rather than a property, unlike the other result members; it holds LitJson
        /// data.
        /// </summary>
        public JsonData Errors;

        /// <summary>
        /// Parameter order differs from property order: personalId comes third after the names,
        /// country fills CountryCode, and gender comes last before forcedFields. Positional callers
        /// must follow this order.
        /// </summary>
        public AppCreateAccountRequestData(string first, string last, string personalId, string email, string password, string repeatPassword, string captcha, 
            string phonePrefix, string phoneArea, string phone, string country, 
            string currency, string subCampaign, string campaignId, bool acceptTerms, string language, string day, string month, string year, string gender, IEnumerable<KeyValuePair < string, string >> forcedFields)
        {
            FirstName = first;
            LastName = last;
            Email = email;
            PersonalId = personalId;
            Password = password;
            RepeatPassword = repeatPassword;
            Captcha = captcha;
            PhonePrefix = phonePrefix;
            PhoneArea = phoneArea;
            Phone = phone;
            CountryCode = country;
            Currency = currency;
            SubCampaign = subCampaign;
            CampaignId = campaignId;
            AccpetTerms = acceptTerms;
            Language = language;
            Day = day;
            Month = month;
            Year = year;
            ForcedFields = forcedFields;
            Gender = gender;
        }
    }
}
