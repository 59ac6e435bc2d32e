// Stands in for the trading platform's server (which can't be had here): the JSON it writes, where every scalar is a string.
using System.Collections;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;

namespace PlatformServer;

public static class J
{
	static readonly JsonSerializerOptions sOpts = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	// An object from key/value pairs; a null value leaves its key out.
	public static JsonObject O(params object[] kv)
	{
		var o = new JsonObject();
		for (int i = 0; i + 1 < kv.Length; i += 2)
			if (kv[i + 1] != null) o[(string)kv[i]] = N(kv[i + 1]);
		return o;
	}

	public static JsonArray A(IEnumerable items) { var a = new JsonArray(); foreach (var i in items) a.Add(N(i)); return a; }

	public static JsonNode N(object v) => v switch
	{
		null => null,
		JsonNode n => n.Parent == null ? n : n.DeepClone(),
		string s => JsonValue.Create(s),
		bool b => JsonValue.Create(b ? "true" : "false"),
		decimal d => JsonValue.Create(d.ToString(Inv)),
		double d => JsonValue.Create(d.ToString(Inv)),
		DateTime t => JsonValue.Create(Dt(t)),
		IDictionary<string, string> m => new JsonObject(m.Select(p => KeyValuePair.Create(p.Key, (JsonNode)JsonValue.Create(p.Value)))),
		IEnumerable e => A(e),
		IFormattable f => JsonValue.Create(f.ToString(null, Inv)),
		_ => JsonValue.Create(v.ToString())
	};

	public static string Dt(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss", Inv);
	public static string Dt(long unix) => Dt(World.FromUnix(unix));
	public static string Money(decimal d) => d.ToString("0.00", Inv);
	public static string Rate(decimal d, int tail) => Math.Round(d, tail).ToString("F" + tail, Inv);

	public static IResult Json(JsonNode n) => Results.Text(n.ToJsonString(sOpts), "application/json; charset=utf-8");
	public static string Text(JsonNode n) => n.ToJsonString(sOpts);

	// Success: {"status":"true",...}; failure: {"status":"false","result":term,"errors":...}.
	public static IResult Ok(params object[] kv) => Json(O(new object[] { "status", "true" }.Concat(kv).ToArray()));
	public static IResult Fail(string result, object errors = null) => Json(O("status", "false", "result", result, "errors", errors ?? result));

	// Decimals as the client writes them: invariant, or with a comma in a culture that uses one.
	public static decimal? Dec(string s)
	{
		if (string.IsNullOrWhiteSpace(s)) return null;
		s = s.Trim();
		if (!s.Contains('.') && s.Count(c => c == ',') == 1) s = s.Replace(',', '.');
		return decimal.TryParse(s, NumberStyles.Number, Inv, out var d) ? d : null;
	}
	public static long? Long(string s) => long.TryParse(s?.Trim(), NumberStyles.Integer, Inv, out var v) ? v : null;
}

// A form body (urlencoded; also read when the content type is missing). A repeated field gives its first value.
public class Form
{
	readonly Dictionary<string, StringValues> mValues;
	Form(Dictionary<string, StringValues> v) { mValues = v; }
	public static async Task<Form> Read(HttpContext ctx)
	{
		string body = ctx.Request.Method == "POST" ? await new StreamReader(ctx.Request.Body).ReadToEndAsync() : "";
		var d = QueryHelpers.ParseQuery(body);
		foreach (var q in ctx.Request.Query) if (!d.ContainsKey(q.Key)) d[q.Key] = q.Value;
		return new Form(d);
	}
	public string this[string key] => mValues.TryGetValue(key, out var v) && v.Count > 0 ? v[0] : null;
	public string S(string key) => (this[key] ?? "").Trim();
	public decimal? Dec(string key) => J.Dec(this[key]);
	public long? Long(string key) => J.Long(this[key]);
	public IEnumerable<KeyValuePair<string, string>> All => mValues.Select(p => KeyValuePair.Create(p.Key, (string)p.Value[0]));
}
