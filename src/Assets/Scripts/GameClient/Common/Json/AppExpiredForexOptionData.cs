/*
 * Expired forex option record exposing endDate and endRate. It carries no id, and it is valid once
 * both of those values are set.
 */
using System;

namespace AssemblyCSharp
{
    public class AppExpiredForexOptionData : AppExpiredOptionBase, IJsonParsable
    {
        public AppExpiredForexOptionData()
        {
        }

        public override bool IsValid()
        {
            if (endDate == null)
            {
                return false;
            }

            if (endRate == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This type has no id field, so GetId always returns an empty string rather than null.
        /// </summary>
        public override string GetId()
        {
            return string.Empty;
        }

        public override string GameId { get; set; }

        public override decimal? GetEndRate()
        {
            return endRate;
        }

        public DateTime? endDate { get; private set; }

        public decimal? endRate { get; private set; }
    }
}
