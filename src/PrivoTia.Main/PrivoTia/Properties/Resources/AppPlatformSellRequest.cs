/*
 * Sell request tying an option, a position and a quoted price together; SoldFor, Error and the
 * untyped AdditionalData array stay settable.
 */
namespace AssemblyCSharp
{
    public class AppPlatformSellRequest
    {
        /// <summary>
        /// Get the option of the selling position.
        /// </summary>
        public AppPlatformOptionBase Option { get; private set; }

        public AppPlatformPositionBase Position { get; private set; }

        public AppPriceResponseBase Price { get; private set; }

        public decimal SoldFor { get; set; }

        /// <summary>
        /// AppForexSellRequestData.FromSellRequestData reads items 0 and 1 here as boxed decimals,
        /// for the rate and the cost.
        /// </summary>
        public object[] AdditionalData { get; set; }

        public string Error { get; set; }

        public AppPlatformSellRequest(AppPlatformOptionBase option, AppPlatformPositionBase position, AppPriceResponseBase price)
        {
            Option = option;
            Position = position;
            Price = price;
        }
    }
}
