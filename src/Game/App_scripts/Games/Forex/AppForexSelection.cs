using System;

namespace AssemblyCSharp
{
	/// <summary>
	/// What the customer chose for a forex position: the rule, the investment (the stop loss), the profit to take
	/// and the leverage, which gives the number of contracts.
	/// </summary>
	public class AppForexSelection
	{
		public AppForexSelection(AppPlatformForexRule rule, decimal maxProfit, decimal maxInvestment, int leverage)
		{
			Rule = rule;
			MaxProfit = maxProfit;
			MaxInvestment = maxInvestment;
			ContractSize = Contracts(rule, maxInvestment, leverage);
		}

		public AppPlatformForexRule Rule { get; private set; }

		public decimal MaxProfit { get; private set; }

		public decimal MaxInvestment { get; private set; }

		public int ContractSize { get; private set; }

		// the leveraged investment over the value of a contract's point, as the largest number of contracts the rule offers for it
		private static int Contracts(AppPlatformForexRule rule, decimal investment, int leverage)
		{
			decimal coefficient = rule.forexCoefficient.HasValue && rule.forexCoefficient.Value > 0 ? rule.forexCoefficient.Value : 1;
			int wanted = (int)Math.Floor(investment * leverage / coefficient);

			int[] available = GameCommon.StringToIntArray(rule.availableNumContracts ?? string.Empty);
			if (available.Length == 0)
			{
				return Math.Max(1, wanted);
			}

			Array.Sort(available);
			int contracts = available[0];
			foreach (int count in available)
			{
				if (count <= wanted)
				{
					contracts = count;
				}
			}
			return contracts;
		}
	}
}
