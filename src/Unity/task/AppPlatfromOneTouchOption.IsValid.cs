/*
 * A one touch option counts as valid only when it has an id, an asset, a direction, a goal rate
 * and a unit price. It also needs its sale start and end, each as a date and a timestamp, and its
 * trade end time with that time's timestamp.
 */
namespace AssemblyCSharp
{
	public partial class AppPlatfromOneTouchOption
	{
		public override bool IsValid ()
		{
			if(!id.HasValue || !assetId.HasValue)
			{
				return false;
			}
			if(direction == null || goalRate == null)
			{
				return false;
			}
			if(!startSaleTime.HasValue || !endSaleTime.HasValue)
			{
				return false;
			}
			if(!startSaleTimeTimestamp.HasValue || !endSaleTimeTimestamp.HasValue)
			{
				return false;
			}
			if(!endTradeTime.HasValue || !endTradeTimeTimestamp.HasValue)
			{
				return false;
			}
			if(!unitPrice.HasValue)
			{
				return false;
			}
			return true;
		}
	}
}
