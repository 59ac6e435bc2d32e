// The host example: Host [--start-server] [--data <folder>] [<baseUrl>] [-- <server options>]
// Starts PrivoTia on the Unity stand-in against the server at baseUrl (or, with --start-server, against the
// server stand-in it starts itself on free ports), and lets a person use it from the console (PrivoTiaHost.Command).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;

namespace PrivoTia.Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string baseUrl = null, dataPath = null;
			bool startServer = false;
			int end = Array.IndexOf(args, "--");
			if (end < 0) end = args.Length;
			for (int i = 0; i < end; i++)
			{
				if (args[i] == "--start-server") startServer = true;
				else if (args[i] == "--data" && i + 1 < args.Length) dataPath = args[++i];
				else baseUrl = args[i];
			}
			if (baseUrl == null && !startServer)
			{
				Console.Error.WriteLine("usage: Host [--start-server] [--data <folder>] [<baseUrl>] [-- <server options>]");
				return 2;
			}

			PlatformServerProcess server = null;
			if (startServer)
			{
				server = PlatformServerProcess.Start(args.Skip(Math.Min(end + 1, args.Length)).ToArray());
				foreach (string line in server.Output) Console.WriteLine("server: " + line);
				server.Echo = true;
				baseUrl = server.BaseUrl;
			}
			try
			{
				ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
				Thread reader = new Thread(() =>
				{
					string line;
					while ((line = Console.ReadLine()) != null) commands.Enqueue(line);
				});
				reader.IsBackground = true;
				reader.Start();
				// Ctrl+C or a kill ends the program as Escape does (and so stops the server)
				Action<PosixSignalContext> quit = e => { e.Cancel = true; Application.Quit(); };
				using PosixSignalRegistration onInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, quit);
				using PosixSignalRegistration onTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, quit);

				PrivoTiaHost.Start(baseUrl, dataPath);
				PrivoTiaHost.Run(() => { string line; return commands.TryDequeue(out line) ? line : null; });
			}
			finally
			{
				if (server != null) server.Dispose();
			}
			return 0;
		}
	}
}
