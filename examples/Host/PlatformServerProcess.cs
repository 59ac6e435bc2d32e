// Starts the platform's server stand-in (stubs/PlatformServer, built with this host) as a child process on
// 127.0.0.1 and reads the ports it bound from its "listening https=… http=…" line.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace PrivoTia.Host
{
	public sealed class PlatformServerProcess : IDisposable
	{
		public static readonly string DllPath = typeof(PlatformServerProcess).Assembly
			.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "PlatformServerDll").Value;

		private readonly string[] mOptions;
		private readonly List<string> mOutput = new List<string>();
		private Process mProcess;

		private PlatformServerProcess(string[] options)
		{
			mOptions = options;
		}

		public int HttpsPort { get; private set; }
		public int HttpPort { get; private set; }

		// What the program's BaseUrl is set to.
		public string BaseUrl { get { return "https://127.0.0.1:" + HttpsPort; } }

		// Each line the server printed is also written to the console.
		public bool Echo { get; set; }

		// The lines the server printed so far (stdout and stderr).
		public string[] Output { get { lock (mOutput) return mOutput.ToArray(); } }

		// On free ports; options are the server's own (README of stubs/PlatformServer), e.g. "--binary-length", "20".
		public static PlatformServerProcess Start(params string[] options)
		{
			PlatformServerProcess server = new PlatformServerProcess(options);
			server.Launch(0, 0);
			return server;
		}

		// Stops it and starts it again on the same ports (state starts afresh).
		public void Restart()
		{
			Stop();
			Launch(HttpsPort, HttpPort);
		}

		public void Stop()
		{
			if (mProcess == null) return;
			try
			{
				if (!mProcess.HasExited) mProcess.Kill(true);
				mProcess.WaitForExit();
			}
			catch (InvalidOperationException) { }
			mProcess.Dispose();
			mProcess = null;
		}

		public void Dispose() { Stop(); }

		private void Launch(int httpsPort, int httpPort)
		{
			ProcessStartInfo info = new ProcessStartInfo("dotnet")
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			info.ArgumentList.Add(DllPath);
			foreach (string a in new[] { "--https-port", httpsPort.ToString(), "--http-port", httpPort.ToString() }.Concat(mOptions))
				info.ArgumentList.Add(a);

			ManualResetEventSlim listening = new ManualResetEventSlim();
			mProcess = new Process { StartInfo = info };
			DataReceivedEventHandler read = (sender, e) =>
			{
				if (e.Data == null) return;
				lock (mOutput) mOutput.Add(e.Data);
				if (Echo) Console.WriteLine("server: " + e.Data);
				Match m = Regex.Match(e.Data, @"^listening https=(\d+) http=(\d+)");
				if (m.Success)
				{
					HttpsPort = int.Parse(m.Groups[1].Value);
					HttpPort = int.Parse(m.Groups[2].Value);
					listening.Set();
				}
			};
			mProcess.OutputDataReceived += read;
			mProcess.ErrorDataReceived += read;
			mProcess.Start();
			mProcess.BeginOutputReadLine();
			mProcess.BeginErrorReadLine();
			if (!listening.Wait(TimeSpan.FromSeconds(60)))
			{
				Stop();
				throw new InvalidOperationException("the server did not start: " + string.Join(Environment.NewLine, Output));
			}
		}
	}
}
