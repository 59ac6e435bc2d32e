/*
 * Holds a fund id and name; IsValid needs both to be set, and GetName returns Name for INameString
 * lists.
 */
using LitJson;

namespace AssemblyCSharp
{
	public class AppFundData: INameString, IJsonParsable
	{
		public AppFundData()
		{
		}

		public AppFundData(int _fundId, string _name)
		{
			fundId = _fundId;
			Name = _name;
		}

		public int? fundId { get; private set; }
		public string Name { get; private set; }

		public string GetName()
		{
			return Name;
		}

		public bool IsValid()
		{
			if( fundId == null)
			{
				return false;
			}

			if( Name == null)
			{
				return false;
			}

			return true;
		}
	}
}
