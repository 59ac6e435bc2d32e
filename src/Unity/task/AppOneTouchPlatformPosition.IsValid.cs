/*
 * A one touch position counts as valid only when it has an id, a date timestamp and a units-left
 * value.
 */
namespace AssemblyCSharp
{
	public partial class AppOneTouchPlatformPosition
	{
		public override bool IsValid ()
		{
			if(!id.HasValue || !dateTimestamp.HasValue)
			{
				return false;
			}
			if(!unitsLeft.HasValue)
			{
				return false;
			}
			return true;
		}
	}
}
