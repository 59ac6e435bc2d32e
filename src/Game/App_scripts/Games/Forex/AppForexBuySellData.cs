namespace AssemblyCSharp
{
	/// <summary>
	/// A forex position as it would be taken now: the rate it would get, the rates at which it would close
	/// (stop loss and take profit) and what a pip of the rate is worth to it.
	/// </summary>
	public class AppForexBuySellData
	{
		public AppForexBuySellData(decimal rate, decimal stopLoss, decimal takeProfit, decimal pipValue)
		{
			Rate = rate;
			StopLoss = stopLoss;
			TakeProfit = takeProfit;
			PipValue = pipValue;
		}

		public decimal Rate { get; private set; }

		public decimal StopLoss { get; private set; }

		public decimal TakeProfit { get; private set; }

		public decimal PipValue { get; private set; }
	}
}
