/*
 * Expired binary position record built on AppExpiredPositionBase. It nests an AppAssetIdObject and
 * an AppExpiredBinaryOptionData, and IsValid walks down into both, so one missing field anywhere
 * in that tree rejects the whole position. PositionIdString and ExpiredOption map its numeric id
 * and its option onto the base type's members.
 */
namespace AssemblyCSharp
{
    public class AppExpiredBinaryPosition : AppExpiredPositionBase, IJsonParsable
    {
        public AppExpiredBinaryPosition()
        {
        }

        /// <summary>
        /// The null checks on the nested objects come first so that the IsValid calls after them
        /// never run on null.
        /// </summary>
        public override bool IsValid()
        {
            if (assetId == null || optionId == null)
            {
                return false;
            }

            // Validity is recursive. assetId needs data with id, name and tailDigits, and optionId
            // needs its dates, endDateTimestamp, endRate, id, loss and profit.
            if (!(assetId.IsValid() && optionId.IsValid()))
            {
                return false;
            }

            // The remaining checks require amount, currency, customerId, date, dateTimestamp, id,
            // payout, position, rate and status. An empty string still passes for the text fields.
            if (amount == null)
            {
                return false;
            }

            if (currency == null)
            {
                return false;
            }

            if (customerId == null)
            {
                return false;
            }

            if (date == null || dateTimestamp == null)
            {
                return false;
            }

            if (id == null || payout == null)
            {
                return false;
            }

            if (position == null)
            {
                return false;
            }

            if (rate == null)
            {
                return false;
            }

            if (status == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gives the text form of the long id, so 9876 gives "9876". Returns null when id is
        /// missing.
        /// </summary>
        public override string PositionIdString
        {
            get
            {
                if (id == null)
                {
                    return null;
                }

                return id.Value.ToString();
            }
        }

        /// <summary>
        /// Returns optionId typed as the base class, so shared code can call GetEndRate without
        /// knowing the binary type.
        /// </summary>
        public override AppExpiredOptionBase ExpiredOption
        {
            get
            {
                return optionId;
            }
        }

        public decimal? amount { get; private set; }

        public AppAssetIdObject assetId { get; private set; }

        public string currency { get; private set; }

        public long? customerId { get; private set; }

        public System.DateTime? date { get; private set; }

        public long? dateTimestamp { get; private set; }

        public long? id { get; private set; }

        public AppExpiredBinaryOptionData optionId { get; private set; }

        public decimal? payout { get; private set; }

        public string position { get; private set; }

        public decimal? rate { get; private set; }

        public string status { get; private set; }
    }
}
