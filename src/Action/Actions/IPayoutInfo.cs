/*
 * Exposes a single non-nullable decimal payout value for implementers to report.
 */
namespace AssemblyCSharp
{
	public interface IPayoutInfo {
		decimal Payout { get; }
	}
}
