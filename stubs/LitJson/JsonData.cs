// Stand-in for LitJson's JsonData (LitJson is not served by the package registry): a JSON value that is
// null-less object, array, string, number or boolean, with the members the program calls. Objects keep
// their members in a live dictionary (AsDictionary), as the program's fork of LitJson did.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace LitJson
{
	public class JsonData : IEnumerable, AssemblyCSharp.IJsonParsable
	{
		Dictionary<string, JsonData> mObject;
		List<JsonData> mArray;
		object mValue;

		public JsonData()
		{
		}

		public JsonData(string value)
		{
			mValue = value;
		}

		public JsonData(long value)
		{
			mValue = value;
		}

		public JsonData(double value)
		{
			mValue = value;
		}

		public JsonData(bool value)
		{
			mValue = value;
		}

		public bool IsObject { get { return mObject != null; } }
		public bool IsArray { get { return mArray != null; } }
		public bool IsString { get { return mValue is string; } }

		public int Count
		{
			get
			{
				if (mArray != null)
					return mArray.Count;
				// A JsonData that is not yet an array or an object becomes an empty object here
				// and counts 0; LitJson throws InvalidOperationException for such an uninitialized
				// instance.
				return EnsureObject().Count;
			}
		}

		public ICollection<string> Keys { get { return EnsureObject().Keys; } }

		public IDictionary<string, JsonData> AsDictionary()
		{
			return EnsureObject();
		}

		public JsonData this[string key]
		{
			get { return EnsureObject()[key]; }
			set { EnsureObject()[key] = value; }
		}

		public JsonData this[int index]
		{
			get
			{
				// Positions in an object follow the Dictionary's enumeration order here, whereas
				// LitJson indexes its own member list, kept in insertion order.
				if (mObject != null)
					return mObject.Values.ElementAt(index);
				return EnsureArray()[index];
			}
			set
			{
				if (mObject != null)
					mObject[mObject.Keys.ElementAt(index)] = value;
				else
					EnsureArray()[index] = value;
			}
		}

		internal static JsonData NewArray()
		{
			return new JsonData { mArray = new List<JsonData>() };
		}

		internal void Add(JsonData item)
		{
			EnsureArray().Add(item);
		}

		Dictionary<string, JsonData> EnsureObject()
		{
			if (mObject != null)
				return mObject;
			if (mArray != null || mValue != null)
				throw new InvalidOperationException("Instance of JsonData is not a dictionary");
			return mObject = new Dictionary<string, JsonData>();
		}

		List<JsonData> EnsureArray()
		{
			if (mArray != null)
				return mArray;
			if (mObject != null || mValue != null)
				throw new InvalidOperationException("Instance of JsonData is not a list");
			return mArray = new List<JsonData>();
		}

		public IEnumerator GetEnumerator()
		{
			if (mObject != null)
				return mObject.Values.GetEnumerator();
			return EnsureArray().GetEnumerator();
		}

		public static explicit operator string(JsonData data)
		{
			if (!(data.mValue is string))
				throw new InvalidCastException("Instance of JsonData doesn't hold a string");
			return (string)data.mValue;
		}

		public static implicit operator JsonData(string value)
		{
			return new JsonData(value);
		}

		public static implicit operator JsonData(int value)
		{
			return new JsonData(value);
		}

		public override string ToString()
		{
			if (mObject != null)
				return "JsonData object";
			if (mArray != null)
				return "JsonData array";
			return Convert.ToString(mValue, CultureInfo.InvariantCulture);
		}

		public string ToJson()
		{
			var sb = new StringBuilder();
			Write(sb, this);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, JsonData data)
		{
			if (data == null)
				sb.Append("null");
			else if (data.mObject != null)
			{
				sb.Append('{');
				var sep = "";
				foreach (var pair in data.mObject)
				{
					sb.Append(sep).Append(JsonSerializer.Serialize(pair.Key)).Append(':');
					Write(sb, pair.Value);
					sep = ",";
				}
				sb.Append('}');
			}
			else if (data.mArray != null)
			{
				sb.Append('[');
				for (int i = 0; i < data.mArray.Count; i++)
				{
					if (i > 0)
						sb.Append(',');
					Write(sb, data.mArray[i]);
				}
				sb.Append(']');
			}
			else if (data.mValue is string)
				sb.Append(JsonSerializer.Serialize((string)data.mValue));
			else if (data.mValue is bool)
				sb.Append((bool)data.mValue ? "true" : "false");
			else if (data.mValue == null)
				sb.Append("{}");
			else
				sb.Append(Convert.ToString(data.mValue, CultureInfo.InvariantCulture));
		}
	}
}
