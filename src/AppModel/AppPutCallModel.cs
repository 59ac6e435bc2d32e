/*
 * Classifies a position as "draw", "win" or "loose" from its direction and its strike rate versus
 * the current rate.
 */
namespace AssemblyCSharp
{
	public class AppPutCallModel : AppInnerModelBase
	{
		public AppPutCallModel (AppMainModel mainModel) : base (mainModel)
		{
		}
		
		/// <summary>
		/// Equal rates are always a draw. A "call" wins above the strike. Any other direction
		/// string is treated as a put and wins below it; for example, a put struck at 1.20 with the
		/// current rate at 1.18 returns "win".
		/// </summary>
		public string GetPositionStatus(string direction, decimal strikeRate, decimal currentRate)
		{
			if (currentRate == strikeRate)
			{
				return "draw";
			}
			
			if (direction == "call")
			{
				if (currentRate < strikeRate)
				{
					return "loose";
				}
				else
				{
					return "win";
				}
			}
			else
			{
				if (currentRate > strikeRate)
				{
					return "loose";
				}
				else
				{
					return "win";
				}
			}
		}

		public override void InnerInitialize ()
		{
		}
		
	}
}
