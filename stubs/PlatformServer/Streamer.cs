// Stands in for the trading platform's server (which can't be had here): its price streamer, spoken as
// socket.io v4 over Engine.IO v4, WebSocket transport only. The client emits "add"/"remove" with a list of keys;
// about once a second the server pushes "update" with the subscribed keys (rates, time, the customer's balance).
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace PlatformServer;

public class Streamer
{
	const int PingInterval = 25000, PingTimeout = 20000;
	readonly World w;
	public Streamer(World world) { w = world; }

	public async Task Handle(HttpContext ctx)
	{
		// Only the WebSocket transport is accepted, though a socket.io server also serves HTTP
		// long-polling, which a socket.io client opens with by default; the client must ask for
		// WebSocket directly.
		if (!ctx.WebSockets.IsWebSocketRequest || ctx.Request.Query["transport"] != "websocket")
		{
			ctx.Response.StatusCode = 400;
			await ctx.Response.WriteAsync("{\"code\":3,\"message\":\"Bad request: websocket transport only\"}");
			return;
		}
		using var ws = await ctx.WebSockets.AcceptWebSocketAsync();
		string sid = Guid.NewGuid().ToString("N")[..20];
		var keys = new HashSet<string>();
		var gate = new SemaphoreSlim(1);
		bool connected = false;
		DateTime lastPong = DateTime.UtcNow;
		using var stop = CancellationTokenSource.CreateLinkedTokenSource(ctx.RequestAborted);

		async Task Send(string text)
		{
			await gate.WaitAsync();
			try { if (ws.State == WebSocketState.Open) await ws.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, stop.Token); }
			finally { gate.Release(); }
		}

		await Send("0" + J.Text(J.O("sid", sid, "upgrades", new JsonArray(), "pingInterval", JsonValue.Create(PingInterval), "pingTimeout", JsonValue.Create(PingTimeout), "maxPayload", JsonValue.Create(1000000))));
		var pusher = Task.Run(async () =>
		{
			var nextPing = DateTime.UtcNow.AddMilliseconds(PingInterval);
			while (!stop.IsCancellationRequested && ws.State == WebSocketState.Open)
			{
				await Task.Delay(1000 - DateTime.UtcNow.Millisecond % 1000 + 300, stop.Token);
				if (DateTime.UtcNow > nextPing)
				{
					// A silent client is dropped only when a ping falls due and its last pong is
					// over 45 s old, so about 50 s after that pong; an Engine.IO server closes
					// once pingTimeout passes after an unanswered ping.
					if ((DateTime.UtcNow - lastPong).TotalMilliseconds > PingInterval + PingTimeout) { stop.Cancel(); break; }
					nextPing = DateTime.UtcNow.AddMilliseconds(PingInterval);
					await Send("2");
				}
				string[] now; lock (keys) now = keys.ToArray();
				if (!connected || now.Length == 0) continue;
				JsonObject update; lock (w) update = Update(now);
				if (update.Count > 0) await Send("42" + J.Text(new JsonArray("update", update)));
			}
		});
		try
		{
			var buf = new byte[64 * 1024];
			while (ws.State == WebSocketState.Open && !stop.IsCancellationRequested)
			{
				var msg = new MemoryStream();
				WebSocketReceiveResult r;
				do { r = await ws.ReceiveAsync(buf, stop.Token); msg.Write(buf, 0, r.Count); } while (!r.EndOfMessage);
				if (r.MessageType == WebSocketMessageType.Close) break;
				string text = Encoding.UTF8.GetString(msg.ToArray());
				if (text == "3") lastPong = DateTime.UtcNow;
				else if (text == "2") await Send("3");
				else if (text == "1" || text.StartsWith("41")) break;
				else if (text.StartsWith("40")) { connected = true; await Send("40" + J.Text(J.O("sid", sid))); }
				else if (text.StartsWith("42")) Event(text[text.IndexOf('[')..], keys);
			}
		}
		catch (Exception) { }
		stop.Cancel();
		try { await pusher; } catch (Exception) { }
		if (ws.State == WebSocketState.Open) try { await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None); } catch (Exception) { }
	}

	// 42["add",["time","asset_1",...]] or 42["remove",[...]] (the keys may also come as separate arguments).
	static void Event(string json, HashSet<string> keys)
	{
		var arr = JsonNode.Parse(json).AsArray();
		string name = (string)arr[0];
		var list = arr.Skip(1).SelectMany(n => n is JsonArray a ? a.Select(x => (string)x) : new[] { (string)n }).Where(k => k != null);
		lock (keys)
			foreach (var k in list)
				if (name == "add") keys.Add(k); else if (name == "remove") keys.Remove(k);
	}

	static readonly Regex sAsset = new(@"^asset_(\d+)(_(\d+)_(.+))?$"), sForex = new(@"^forex_(\d+)$"), sBalance = new(@"^customerBalance_(.+)_(\d+)$");

	JsonObject Update(string[] keys)
	{
		var u = new JsonObject();
		foreach (var k in keys)
		{
			Match m;
			if (k == "time") u[k] = World.Now.ToString();
			else if ((m = sAsset.Match(k)).Success && w.Asset(int.Parse(m.Groups[1].Value)) is Asset a)
			{
				string rate = J.Rate(a.Rate, a.Tail), at = World.FromUnix(a.Updated).ToString("HH:mm:ss");
				u[k] = J.O("rate", rate, "pricingRate", rate, "lastUpdated", at);
			}
			else if ((m = sForex.Match(k)).Success && w.Asset(int.Parse(m.Groups[1].Value)) is Asset f)
			{
				decimal half = (w.FxRules.FirstOrDefault(r => r.AssetId == f.Id)?.Spread ?? 0) / 2;
				u[k] = J.O("rate", J.Rate(f.Rate, f.Tail), "pricingRate", J.Rate(f.Rate, f.Tail), "bid", J.Rate(f.Rate - half, f.Tail), "ask", J.Rate(f.Rate + half, f.Tail));
			}
			else if ((m = sBalance.Match(k)).Success && w.Customers.TryGetValue(long.Parse(m.Groups[2].Value), out var c))
				u[k] = J.O("balance", J.Money(c.Balance));
		}
		return u;
	}
}
