/*
 * Covers a rollover: whether a position can roll over at a rate, which options are offered, the
 * nullable amount and payout, and RollOver itself. RollOver returns its result by passing the
 * request to the callback.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public interface IRollover
	{
		bool CanRollover(AppPlatformPositionBase position, decimal currentRate);
		IEnumerable<AppPlatformOptionBase> GetAvailableOptions(AppPlatformPositionBase position);
		decimal? GetRolloverAmount(AppPlatformPositionBase position);
		decimal? GetRolloverPayout(AppPlatformPositionBase position);
		void RollOver(AppRolloverRequest request, Action<AppRolloverRequest> callback);
	}
}
