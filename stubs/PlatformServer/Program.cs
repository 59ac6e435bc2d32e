// Stands in for the trading platform's server (which can't be had here): start-up, command line, certificate, routes.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace PlatformServer;

public class Options
{
	public int HttpsPort = 8443, HttpPort = 8080;
	public List<KeyValuePair<string, string>> DownloadSettings = new(), MobileSettings = new();
	public int SessionTimeout = 1800;      // seconds a session may stay idle
	public int RegulationPhase = 4;        // phase new accounts start in (4 = no regulation)
	public int BinaryLength = 900;         // seconds between binary expiries
	public int? NoPosition;                // minutes before an expiry (binary, long term, pairs) in which no position is taken
	public decimal Balance = 10000.00m;    // the demo customer's balance at start
	public int PairsLength = 3600;         // seconds between pairs expiries
	public int LongTermLength = 86400;     // seconds between long-term expiries
	public int[] SixtyExpiries = { 60, 120, 300 };
	public int CancelWindow = 10;          // seconds after taking a position in which it may be cancelled
	public int? Seed;
	public int History;                    // older transactions the demo customer starts with

	public static Options Parse(string[] args)
	{
		var o = new Options();
		for (int i = 0; i < args.Length; i++)
		{
			string a = args[i], v = i + 1 < args.Length ? args[i + 1] : null;
			bool used = true;
			switch (a)
			{
				case "--https-port": o.HttpsPort = int.Parse(v); break;
				case "--http-port": o.HttpPort = int.Parse(v); break;
				case "--download-setting": o.DownloadSettings.Add(Pair(v)); break;
				case "--mobile-setting": o.MobileSettings.Add(Pair(v)); break;
				case "--session-timeout": o.SessionTimeout = int.Parse(v); break;
				case "--regulation-phase": o.RegulationPhase = int.Parse(v); break;
				case "--binary-length": o.BinaryLength = Math.Max(10, int.Parse(v)); break;
				case "--no-position": o.NoPosition = int.Parse(v); break;
				case "--balance": o.Balance = decimal.Parse(v, System.Globalization.CultureInfo.InvariantCulture); break;
				case "--pairs-length": o.PairsLength = Math.Max(10, int.Parse(v)); break;
				case "--longterm-length": o.LongTermLength = Math.Max(10, int.Parse(v)); break;
				case "--sixty-expiries": o.SixtyExpiries = v.Split(',').Select(int.Parse).ToArray(); break;
				case "--cancel-window": o.CancelWindow = int.Parse(v); break;
				case "--seed": o.Seed = int.Parse(v); break;
				case "--history": o.History = int.Parse(v); break;
				default: used = false; Console.Error.WriteLine("unknown option " + a); break;
			}
			if (used) i++;
		}
		return o;
	}

	static KeyValuePair<string, string> Pair(string s)
	{
		int eq = s.IndexOf('=');
		return eq < 0 ? new(s, "") : new(s[..eq], s[(eq + 1)..]);
	}
}

public static class Program
{
	public static async Task Main(string[] args)
	{
		var opt = Options.Parse(args);
		var world = new World(opt, Path.Combine(AppContext.BaseDirectory, "Data"));
		var cert = MakeCertificate();

		var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = Array.Empty<string>() });
		builder.Logging.ClearProviders();
		builder.WebHost.ConfigureKestrel(k =>
		{
			k.Listen(IPAddress.Loopback, opt.HttpsPort, l => l.UseHttps(cert));
			k.Listen(IPAddress.Loopback, opt.HttpPort);
			k.Limits.MaxRequestBodySize = 20 * 1024 * 1024;
		});
		var app = builder.Build();
		app.UseWebSockets();
		var api = new Api(world);
		var content = new Content(world);
		var streamer = new Streamer(world);
		app.Use(async (ctx, next) =>
		{
			try { await next(); }
			catch (Exception e)
			{
				Console.WriteLine("error " + ctx.Request.Path + ": " + e.Message);
				if (!ctx.Response.HasStarted) { ctx.Response.StatusCode = 500; await ctx.Response.WriteAsync("\"errorOperationFailed\""); }
			}
		});
		// Every API answer carries the session (a new one when the request names none), as PHP's session_start does.
		app.Use(async (ctx, next) =>
		{
			if (ctx.Request.Path.StartsWithSegments("/PlatformAjax")) lock (world) Api.Sess(world, ctx);
			await next();
		});
		content.Map(app);
		api.Map(app);
		app.Map("/socket.io/", streamer.Handle);

		await app.StartAsync();
		// Real ports (0 on the command line picks free ones): https is the first address, http the second.
		var addrs = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses
			.Select(a => new Uri(a.Replace("[::]", "127.0.0.1"))).ToList();
		world.HttpsPort = addrs.First(u => u.Scheme == "https").Port;
		world.HttpPort = addrs.First(u => u.Scheme == "http").Port;
		world.Start();
		Console.WriteLine($"listening https={world.HttpsPort} http={world.HttpPort}");
		Console.Out.Flush();
		await app.WaitForShutdownAsync();
	}

	// A self-signed certificate for 127.0.0.1, made at every start.
	static X509Certificate2 MakeCertificate()
	{
		using var rsa = RSA.Create(2048);
		var req = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
		var san = new SubjectAlternativeNameBuilder();
		san.AddIpAddress(IPAddress.Loopback);
		req.CertificateExtensions.Add(san.Build());
		req.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
		req.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
		using var c = req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
		return X509CertificateLoader.LoadPkcs12(c.Export(X509ContentType.Pfx), null);
	}
}
