/*
 * Describes an expired binary option as a subclass of AppExpiredOptionBase: dates, end rate, id,
 * loss and profit, plus timestamp and status fields that the constructor does not set. IsValid
 * decides whether the record is usable, GetId turns the numeric id into text, and GetEndRate
 * exposes endRate through the base type.
 */
using System;

namespace AssemblyCSharp
{
    public class AppExpiredBinaryOptionData : AppExpiredOptionBase, IJsonParsable
    {
        public AppExpiredBinaryOptionData()
        {
        }

        /// <summary>
        /// Leaves endDateTimestamp, startDateTimestamp and status null. Because IsValid requires
        /// endDateTimestamp, an object built only through this constructor reports invalid.
        /// </summary>
        public AppExpiredBinaryOptionData(DateTime? endDate, decimal? endRate, string gameId, int? id, int? loss, int? profit, DateTime? startDate)
        {
            this.endDate = endDate;
            this.endRate = endRate;
            GameId = gameId;
            this.id = id;
            this.loss = loss;
            this.profit = profit;
            this.startDate = startDate;
        }

        /// <summary>
        /// Requires endDate, endDateTimestamp, endRate, id, loss, profit and startDate to be
        /// non-null, and returns false at the first missing one.
        /// </summary>
        public override bool IsValid()
        {
            if (endDate == null || endDateTimestamp == null)
            {
                return false;
            }

            if (endRate == null)
            {
                return false;
            }

            if (id == null)
            {
                return false;
            }

            if (loss == null || profit == null)
            {
                return false;
            }

            if (startDate == null || endDateTimestamp == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when id is missing, otherwise its decimal text; for example, 1234 gives
        /// "1234".
        /// </summary>
        public override string GetId()
        {
            if (id == null)
            {
                return null;
            }

            return id.Value.ToString();
        }

        public override string GameId { get; set; }

        /// <summary>
        /// Lets code holding only an AppExpiredOptionBase read the closing rate. It is null when
        /// endRate was never set.
        /// </summary>
        public override decimal? GetEndRate()
        {
            return endRate;
        }

        public DateTime? endDate { get; private set; }

        public long? endDateTimestamp { get; private set; }

        public decimal? endRate { get; private set; }

        public int? id { get; private set; }

        public int? loss { get; private set; }

        public int? profit { get; private set; }

        public DateTime? startDate { get; private set; }

        public long? startDateTimestamp { get; private set; }

        public string status { get; private set; }
    }
}
