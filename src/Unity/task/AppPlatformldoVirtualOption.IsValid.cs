/*
 * An option of this kind counts as valid only when it has an id, an asset, start and end dates
 * with their timestamps, and a no-position time. Missing any one of them fails the check.
 */
namespace AssemblyCSharp
{
	public partial class AppPlatformldoVirtualOption
	{
		public override bool IsValid ()
		{
			if(id == null || !assetId.HasValue)
			{
				return false;
			}
			if(!startDate.HasValue || !endDate.HasValue)
			{
				return false;
			}
			if(!startDateTimestamp.HasValue || !endDateTimestamp.HasValue)
			{
				return false;
			}
			if(!noPositionTime.HasValue)
			{
				return false;
			}
			return true;
		}
	}
}
