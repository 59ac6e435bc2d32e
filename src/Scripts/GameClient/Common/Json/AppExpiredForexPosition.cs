/*
 * Expired forex position record. It gets IJsonParsable through AppExpiredPositionBase instead of
 * declaring it, exposes its option as the base option type, and uses its string id directly as
 * PositionIdString. Most fields are nullable, so unset values read as null. IsValid requires only
 * the asset, the option, id and ruleId.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
    public class AppExpiredForexPosition : AppExpiredPositionBase
    {
        public AppExpiredForexPosition()
        {
        }

        public override AppExpiredOptionBase ExpiredOption
        {
            get
            {
                return optionId;
            }
        }

        public override bool IsValid()
        {
            // Short-circuit order matters here: assetId.IsValid() is only called once assetId is
            // known to be non-null.
            if (assetId == null || !assetId.IsValid())
            {
                return false;
            }

            // The option need only be present for the position to pass.
            if (optionId == null)
            {
                return false;
            }

            // Both id and ruleId must be non-null, though an empty string passes.
            if (id == null || ruleId == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns id unchanged, so it is null exactly when id is null.
        /// </summary>
        public override string PositionIdString
        {
            get
            {
                return id;
            }
        }

        public AppAssetIdObject assetId { get; private set; }

        public string id { get; private set; }

        public decimal? contract { get; private set; }

        public string currency { get; private set; }

        public long? customerId { get; private set; }

        public string direction { get; private set; }

        /// <summary>
        /// Unlike the other dates here, endDate is not nullable, so when it is never assigned it
        /// reads as DateTime.MinValue instead of null.
        /// </summary>
        public DateTime endDate { get; private set; }

        public long? endDateTimestamp { get; private set; }

        public decimal? endRate { get; private set; }

        public DateTime? entryTime { get; private set; }

        public long? entryTimeTimestamp { get; private set; }

        public DateTime? exitTime { get; private set; }

        public long? exitTimeTimestamp { get; private set; }

        public decimal? investment { get; private set; }

        public decimal? investmentUSD { get; private set; }

        /// <summary>
        /// Returned as ExpiredOption, where GetEndRate gives this option's endRate.
        /// </summary>
        public AppExpiredForexOptionData optionId { get; private set; }

        public decimal? originalRate { get; private set; }

        public decimal? payout { get; private set; }

        public decimal? rate { get; private set; }

        public decimal? rateUSD { get; private set; }

        public string ruleId { get; private set; }

        public string sourcePlatform { get; private set; }

        public DateTime? startDate { get; private set; }

        public long? startDateTimestamp { get; private set; }

        public string status { get; private set; }

        public decimal? stopLossRate { get; private set; }

        public decimal? takeProfit { get; private set; }

        public decimal? takeProfitRate { get; private set; }
    }
}
