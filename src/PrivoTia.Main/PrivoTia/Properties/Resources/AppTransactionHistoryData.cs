/*
 * Query for one page of banking history between optional dates, with Result and Errors settable
 * for the response.
 */
using System;


namespace AssemblyCSharp
{
    public class AppTransactionHistoryData
    {
        public DateTime? From { get; private set; }
        public DateTime? To { get; private set; }
        public int MaxCount { get; private set; }
        public int StartOffset { get; private set; }
        public string Type { get; private set; }

        public BankingHistoryResult Result { get; set; }

        public string Errors { get; set; }

        public AppTransactionHistoryData(DateTime? from, DateTime? to, int startOffset, int maxCount, string type)
        {
            From = from;
            To = to;
            StartOffset = startOffset;
            Type = type;
            MaxCount = maxCount;
        }

        /// <summary>
        /// One-based page computed by integer division: offset 40 with MaxCount 20 gives 3, and
        /// offset 45 also gives 3; MaxCount must be nonzero.
        /// </summary>
        public int PageNum
        {
            get
            {
                return StartOffset / MaxCount + 1;
            }
        }
    }
}
