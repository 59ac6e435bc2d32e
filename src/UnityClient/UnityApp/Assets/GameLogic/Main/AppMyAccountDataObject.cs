/*
 * Holds five JSON-backed lookup tables that SetMyAccountDataObject reads from a JSON string, plus
 * helpers that flatten any such table into a list of its values or a list of its keys.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class AppMyAccountDataObject
	{
		public AppMyAccountDataObject (){}

		public IDictionary<string,LitJson.JsonData> EmploymentStatuses { get; set; }
		public IDictionary<string, LitJson.JsonData> BusinesNatures { get; set; }   
		public IDictionary<string,LitJson.JsonData> Nationalities { get; set; }      
		public IDictionary<string,LitJson.JsonData> FundSources { get; set; }
		public IDictionary<string,LitJson.JsonData> phase2Survey { get; set; }

		/// <summary>
		/// Returns each value's string form in the dictionary's enumeration order; a null dic, such
		/// as a table that SetMyAccountDataObject has not yet filled, throws.
		/// </summary>
		public IEnumerable<string> GetStrings(IDictionary<string, LitJson.JsonData> dic)
		{
			var list = new List<string>();
			foreach(var kvp in dic)
			{
				list.Add(kvp.Value.ToString());
			}
			return list;
		}

		public IEnumerable<string> GetStringsKeys(IDictionary<string, LitJson.JsonData> dic)
		{
			var list = new List<string>();
			foreach(var kvp in dic)
			{
				list.Add(kvp.Key.ToString());
			}
			return list;
		}
		public void SetMyAccountDataObject(string data) 
		{
			// Each table is read from data.regulations.cysec_GLB in the parsed JSON; the path and
			// all five key names, businesNatures included, must match exactly, because nothing
			// here checks for missing entries.
			var obj = LitJson.JsonMapper.ToObject(data).AsDictionary();
			EmploymentStatuses = obj["data"].AsDictionary()["regulations"].AsDictionary()["cysec_GLB"].AsDictionary()["employmentStatuses"].AsDictionary();
			BusinesNatures = obj["data"].AsDictionary()["regulations"].AsDictionary()["cysec_GLB"].AsDictionary()["businesNatures"].AsDictionary();
			Nationalities = obj["data"].AsDictionary()["regulations"].AsDictionary()["cysec_GLB"].AsDictionary()["nationalities"].AsDictionary();
			FundSources = obj["data"].AsDictionary()["regulations"].AsDictionary()["cysec_GLB"].AsDictionary()["fundSources"].AsDictionary();
			phase2Survey = obj["data"].AsDictionary()["regulations"].AsDictionary()["cysec_GLB"].AsDictionary()["phase2Survey"].AsDictionary();
		}
	}
}
