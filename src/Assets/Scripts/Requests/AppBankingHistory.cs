/*
 * Parses banking history: a result wraps an array of items, and each item checks its own fields.
 * BankingHistoryResult.isValid only checks that the array exists, so each item must be validated
 * on its own.
 */
using System;
using LitJson;

namespace AssemblyCSharp
{
	public class BankingHistoryItem: IJsonParsable
	{
		public BankingHistoryItem()
		{
		}

		/// <summary>
		/// Fails on the first missing required field and logs its name. Currency is not checked,
		/// and a null paymentMethod is replaced by an empty string, so this call also changes the
		/// item.
		/// </summary>
		public bool IsValid()
		{
			if (transactionId == null)
			{
				GameLogger.DebugLog("failed on", "id");
				return false;
			}

			if (amount == null)
			{
				GameLogger.DebugLog("failed on", "amount");
				return false;
			}

			if (requestTime == null)
			{
				GameLogger.DebugLog("failed on", "time");
				return false;
			}

			if (type == null)
			{
				GameLogger.DebugLog("failed on", "type");
				return false;
			}

			if (status == null)
			{
				GameLogger.DebugLog("failed on", "status");
				return false;
			}

			if( paymentMethod == null)
			{
				paymentMethod = String.Empty;
			}

			return true;
		}

		public DateTime? GetViewTime()
		{
			return requestTime;
		}

		public string transactionId { get; private set; }
		public decimal? amount { get; private set; }
		public DateTime? requestTime { get; private set; }
		public string type { get; private set; }
		public string status { get; private set; }
		public string paymentMethod { get; private set; }
		public string currency { get; private set; }
	}

	public class BankingHistoryResult: IJsonParsable
	{
		public BankingHistoryResult()
		{
		}

		public bool isValid()
		{
			if (result == null)
			{
				return false;
			}

			return true;
		}

		public BankingHistoryItem[] result { get; private set; }
		public string status { get; private set; }
	}
}
