/*
 * Names the stored card to delete by FundId and carries writable Message and HasErrors for the
 * outcome.
 */
using LitJson;

namespace AssemblyCSharp
{
    public class AppDeleteCreditCardRequestData
    {
        public AppDeleteCreditCardRequestData(int fundId)
        {
            FundId = fundId;
        }

        public int FundId { get; private set; }

        public string Message { get; set; }
        public bool HasErrors { get; set; }
    }
}
