/*
 * Packs the card, amount and billing details for adding a credit card, with writable HasError,
 * Message and Errors for the outcome. The constructor pads the expiry month to two digits and sets
 * FundId to -1. IsValid checks the required fields and, as a side effect, turns a null State into
 * an empty string.
 */
using LitJson;

namespace AssemblyCSharp
{
    public class AppAddCreditCardRequestData
    {
        public AppAddCreditCardRequestData(int cardType, string cardNum, string cvv, int expMonth, string expYear, decimal? amount, string countryCode, string state, string firstName, string lastName, string address, string city, string postalCode, string phone)
        {
            CardType = cardType;
            CardNum = cardNum;
            CVV = cvv;
            // Only single-character results are padded: 3 becomes "03", while 12 stays "12".
            ExpMonth = expMonth.ToString();

            if(ExpMonth.Length == 1)
            {
                ExpMonth = '0' + ExpMonth;
            }
            ExpYear = expYear;
            Amount = amount;
            CountryCode = countryCode;
            State = state;
            FirstName = firstName;
            LastName = lastName;
            Address = address;
            City = city;
            PostalCode = postalCode;
            Phone = phone;
            // FundId has a private setter and no other assignment here, so it stays -1 for every
            // instance.
            FundId = -1;
        }

        public int CardType { get; private set; }
        public string CardNum { get; private set; }
        public string CVV { get; private set; }
        public string ExpMonth { get; private set; }
        public string ExpYear { get; private set; }
        public decimal? Amount { get; private set; }
        public string CountryCode { get; private set; }
        public string State { get; private set; }
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string Address { get; private set; }
        public string City { get; private set; }
        public string PostalCode { get; private set; }
        public string Phone { get; private set; }
        public int FundId { get; private set; }

        public bool HasError { get; set; }
        public string Message { get; set; }
        public JsonData Errors { get; set; }

        public bool IsValid()
        {
            // Amount <= 0 is a lifted comparison: a null Amount compares false and does not fail
            // this check, while 0 or a negative amount does. Strings are tested for null only, so
            // empty text passes.
            if (CardNum == null || CVV == null || ExpMonth == null || ExpYear == null || Amount <= 0)
            {
                return false;
            }

            if (CountryCode == null || FirstName == null || LastName == null)
            {
                return false;
            }

            if (Address == null || City == null || PostalCode == null || Phone == null)
            {
                return false;
            }

            // State is optional: null is replaced with an empty string, so State reads non-null
            // once IsValid has returned true.
            if (State == null)
            {
                State = string.Empty;
            }

            return true;
        }
    }
}
