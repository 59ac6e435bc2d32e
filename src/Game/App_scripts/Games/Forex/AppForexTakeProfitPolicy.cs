/*
 * Keeps the take profit amount of a forex position between the rule's limits, scaled by the stop
 * loss policy's multiplier, and starts it from the stop loss value. Add, Decrease and Input all go
 * through Clamp and then the mValue setter, which raises Changed only when the value really
 * differs. The step follows the stop loss's current value each time it is used.
 */
using System;

namespace AssemblyCSharp
{
	/// <summary>
	/// The profit at which a forex position closes: within the rule's take profit limits, starting at the investment,
	/// in steps of a percentage of the investment.
	/// </summary>
	public class AppForexTakeProfitPolicy : IGameMoneyChangePolicy
	{
		public event Action RefreshRequired;
		public event Action Changed;

		private AppMainModel mMainModel;
		private AppForexStopLossPolicy mStopLoss;
		private decimal mMin;
		private decimal mMax;
		private decimal mStepPercent;
		private decimal __mValue;
		private string mFormat = GameCommon.TailDigitsToFormatOmit(2);

		public AppForexTakeProfitPolicy(AppMainModel mainModel, AppPlatformForexRule rule, AppForexStopLossPolicy stopLoss, decimal stepPercent)
		{
			mMainModel = mainModel;
			mStopLoss = stopLoss;
			mMin = rule.minTakeProfit.Value * stopLoss.Multiplier;
			mMax = rule.maxTakeProfit.Value * stopLoss.Multiplier;
			mStepPercent = stepPercent;
			__mValue = Clamp(stopLoss.GetValue());
		}

		private decimal mValue
		{
			get
			{
				return __mValue;
			}
			set
			{
				if (__mValue != value)
				{
					__mValue = value;
					if (Changed != null)
					{
						Changed();
					}
				}
			}
		}

		private decimal Clamp(decimal value)
		{
			// Limits the value to mMin..mMax, then cuts it to two decimals toward zero. For
			// example, 12.349 with limits 10 to 50 gives 12.34.
			return Math.Truncate(Math.Max(Math.Min(value, mMax), mMin) * 100) / 100;
		}

		private decimal Step
		{
			get
			{
				// A stepPercent share of the stop loss, rounded to cents and never below 1. A stop
				// loss of 40 at 5 percent gives 2; at 1 percent, 0.4 is raised to 1.
				return Math.Max(1, Math.Round(mStopLoss.GetValue() * mStepPercent / 100, 2));
			}
		}

		public decimal Add()
		{
			return mValue = Clamp(mValue + Step);
		}

		public decimal Decrease()
		{
			return mValue = Clamp(mValue - Step);
		}

		public decimal GetValue()
		{
			return mValue;
		}

		public decimal Input(decimal input)
		{
			return mValue = Clamp(input);
		}

		public bool TryParseString(string value, out decimal res)
		{
			// A leading currency sign is dropped. An empty rest counts as a successful parse of
			// zero.
			if (value.StartsWith(mMainModel.Connection.CurrencySign))
			{
				value = value.Substring(mMainModel.Connection.CurrencySign.Length);
			}

			if (value.Length == 0)
			{
				res = 0;
				return true;
			}

			return decimal.TryParse(value, out res);
		}

		public string ValueToString(decimal value)
		{
			return mMainModel.Connection.CurrencySign + string.Format(mFormat, value);
		}
	}
}
