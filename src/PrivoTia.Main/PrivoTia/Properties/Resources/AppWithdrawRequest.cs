/*
 * Withdrawal request for an amount and a payment method, with settable error fields for the
 * response.
 */
using LitJson;

namespace AssemblyCSharp
{
    public class AppWithdrawalRequestData
    {
        public decimal Amount { get; private set; }
        public string PaymentMethod { get; private set; }

        public bool HasError { get; set; }
        public JsonData FieldErrors { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Rejects only a negative amount or a null method; a zero amount and an empty method
        /// string both pass.
        /// </summary>
        public bool IsValid()
        {
            if (Amount < 0)
                return false;
            
            if (PaymentMethod == null)
                return false; 

            return true;
        }

        public AppWithdrawalRequestData(decimal amount, string paymentMethod)
        {
            Amount = amount;
            PaymentMethod = paymentMethod;
        }
    }
}
