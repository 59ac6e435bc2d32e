using System;

namespace AssemblyCSharp
{
	/// <summary>
	/// The investment of a forex position, which is what it may lose: within the rule's stop loss limits, in the
	/// customer's currency, in steps of the rule's smallest stop loss.
	/// </summary>
	public class AppForexStopLossPolicy : BinaryMoneyPolicy
	{
		public AppForexStopLossPolicy(AppMainModel mainModel, AppPlatformForexRule rule, decimal multiplier, decimal current)
			: base(mainModel, rule.minStopLoss.Value * multiplier, rule.maxStopLoss.Value * multiplier, Step(rule) * multiplier, 2)
		{
			Multiplier = multiplier;
			if (current >= rule.minStopLoss.Value * multiplier)
			{
				Input(current);
			}
		}

		public decimal Multiplier { get; private set; }

		private static decimal Step(AppPlatformForexRule rule)
		{
			decimal[] range = GameCommon.StringToDecimalArray(rule.stopLossRange ?? string.Empty);
			if (range.Length == 0)
			{
				return rule.minStopLoss.Value;
			}
			Array.Sort(range);
			return range[0];
		}
	}
}
