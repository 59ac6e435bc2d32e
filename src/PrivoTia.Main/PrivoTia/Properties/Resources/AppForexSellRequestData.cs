/*
 * Gathers the inputs of a forex sell, namely rule, position, client rate and option cost, either
 * directly or unpacked from a generic sell request.
 */
namespace AssemblyCSharp
{
    /// <summary>
    /// Represent the data of a forex sell perocess.
    /// </summary>
    public class AppForexSellRequestData
    {
        public AppPlatformForexRule Rule { get; private set; }
        public AppPlatfromForexPosition Position { get; private set; }
        public decimal ClientRate { get; private set; }
        public decimal OptionCost { get; private set; }
        public string Error { get; set; }

        public AppForexSellRequestData(AppPlatformForexRule rule, AppPlatfromForexPosition position, decimal clientRate, decimal optionCost)
        {
            Rule = rule;
            Position = position;
            ClientRate = clientRate;
            OptionCost = optionCost;
        }

        /// <summary>
        /// Returns null unless every check passes: a non-null request, a forex rule option, a forex
        /// position, and at least two additional items whose first two are boxed decimals.
        /// </summary>
        public static AppForexSellRequestData FromSellRequestData(AppPlatformSellRequest request)
        {
            if (request == null)
                return null;

            var rule = request.Option as AppPlatformForexRule;
            if (rule == null)
                return null;

            var position = request.Position as AppPlatfromForexPosition;
            if (position == null)
                return null;

            if (request.AdditionalData == null || request.AdditionalData.Length < 2)
                return null;

            // The type test is exact, so a boxed double such as 1.2345 fails it and null is
            // returned.
            if (!(request.AdditionalData[0] is decimal))
                return null;

            if (!(request.AdditionalData[1] is decimal))
                return null;

            // Item 0 becomes ClientRate and item 1 OptionCost; for example {1.2345m, 10m} gives a
            // rate of 1.2345 and a cost of 10.
            var actualPrice = (decimal)request.AdditionalData[0];
            var optionCost = (decimal)request.AdditionalData[1];
            return new AppForexSellRequestData(rule, position, actualPrice, optionCost);
               
        }
       
    }
}
