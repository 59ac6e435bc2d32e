/*
 * Exposes a sequence of integer fund ids and a sequence of fund data objects.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public interface IPaymentMethodCacheAction {
		IEnumerable<int> RemovedFundIds { get; }
		IEnumerable<AppFundData> AddedFunds { get; }
	}
}
