/*
 * Holds a deposit of Amount against the stored card FundId with its CVV, plus writable HasError,
 * Message and Errors for the outcome.
 */
using LitJson;

namespace AssemblyCSharp
{
    public class AppDepositeRequestData
    {
        public AppDepositeRequestData(int fundId, string cvv, decimal amount)
        {
            FundId = fundId;
            CVV = cvv;
            Amount = amount;
        }

        /// <summary>
        /// Only a null CVV fails; an empty CVV and a zero or negative Amount both pass.
        /// </summary>
        public bool IsValid()
        {
            if (CVV == null)
            {
                return false;
            }

            return true;
        }

        public int FundId { get; private set; }
        public string CVV { get; private set; }
        public decimal Amount { get; private set; }

        public bool HasError { get; set; }
        public string Message { get; set; }
        public JsonData Errors { get; set; }
    }
}
