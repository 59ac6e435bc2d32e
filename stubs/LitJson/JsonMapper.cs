// Stand-in for LitJson's JsonMapper (LitJson is not served by the package registry): turns JSON text into
// JsonData, with the parsing handed on to System.Text.Json. A JSON null becomes a null JsonData.
using System.Text.Json;

namespace LitJson
{
	public static class JsonMapper
	{
		public static JsonData ToObject(string json)
		{
			using (var doc = JsonDocument.Parse(json))
			{
				return Convert(doc.RootElement);
			}
		}

		static JsonData Convert(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				var obj = new JsonData();
				obj.AsDictionary();
				foreach (var property in element.EnumerateObject())
					obj[property.Name] = Convert(property.Value);
				return obj;
			case JsonValueKind.Array:
				var arr = JsonData.NewArray();
				foreach (var item in element.EnumerateArray())
					arr.Add(Convert(item));
				return arr;
			case JsonValueKind.String:
				return new JsonData(element.GetString());
			case JsonValueKind.Number:
				long integer;
				if (element.TryGetInt64(out integer))
					return new JsonData(integer);
				return new JsonData(element.GetDouble());
			case JsonValueKind.True:
				return new JsonData(true);
			case JsonValueKind.False:
				return new JsonData(false);
			default:
				return null;
			}
		}
	}
}
