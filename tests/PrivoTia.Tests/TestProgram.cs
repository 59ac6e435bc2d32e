using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using AssemblyCSharp;
using PrivoTia.Host;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PrivoTia.Tests
{
	// The program as a user meets it: a server stand-in on free ports, PrivoTia started against it by the host,
	// and the screen read and clicked through the Unity stand-in.
	public sealed class TestProgram : IDisposable
	{
		// The program's own assemblies (and this one, which drives them): loaded anew for every run.
		private static readonly string[] sFresh = { "Assembly-CSharp", "UnityEngine", "Host", "PrivoTia.Tests" };

		/// <summary>
		/// A home of its own for each run, so nothing saved by one run is seen by the next.
		/// </summary>
		private readonly string mHome;

		private TestProgram(string[] serverOptions)
		{
			Server = PlatformServerProcess.Start(serverOptions);
			mHome = Path.Combine(Path.GetTempPath(), "privotia-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(mHome);
			StandIn.PersistentPath = mHome;
			App = PrivoTiaHost.Start(Server.BaseUrl);
		}

		public PlatformServerProcess Server { get; private set; }

		public PrivotiaApplication App { get; private set; }

		// Runs body against a new program, as Unity runs a play: in a fresh scripting domain. The program's assemblies
		// and this one are loaded into a new AssemblyLoadContext, so that no static of an earlier program survives
		// (events, singletons, terms, cookies). body is a static method or a lambda that captures nothing.
		public static void Run(Action<TestProgram> body, params string[] serverOptions)
		{
			FreshContext context = new FreshContext();
			try
			{
				Assembly tests = context.LoadFromAssemblyName(typeof(TestProgram).Assembly.GetName());
				// Metadata tokens match, because the new copy is loaded from the same file.
				MethodInfo method = (MethodInfo)tests.ManifestModule.ResolveMethod(body.Method.MetadataToken);
				object target = null;
				if (body.Target != null)
				{
					// The copy of body's class in the new context: its shared static instance in
					// <>9 if it has one, else a new instance. Captured values would not carry
					// over.
					Type type = tests.GetType(body.Target.GetType().FullName);
					FieldInfo single = type.GetField("<>9", BindingFlags.Static | BindingFlags.Public);
					target = single != null ? single.GetValue(null) : Activator.CreateInstance(type);
				}
				// RunHere is called through the fresh copy, so that TestProgram and every static
				// it touches belong to the new context.
				tests.GetType(typeof(TestProgram).FullName).GetMethod(nameof(RunHere), BindingFlags.Static | BindingFlags.NonPublic)
					.Invoke(null, new object[] { method, target, serverOptions });
			}
			catch (TargetInvocationException e)
			{
				// Rethrows the inner exception with its own stack, so the test reports the
				// assertion and not the reflection wrapper.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			finally
			{
				// Unloads even when the run fails, so the next run starts without this run's
				// statics.
				context.Unload();
			}
		}

		private static void RunHere(MethodInfo body, object target, string[] serverOptions)
		{
			using (TestProgram program = new TestProgram(serverOptions))
			{
				try
				{
					body.Invoke(target, new object[] { program });
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		// Runs frames until condition holds; fails with what the screen shows after timeoutSeconds.
		public void WaitUntil(Func<bool> condition, string what, float timeoutSeconds = 30f)
		{
			if (!StandIn.RunUntil(condition, timeoutSeconds))
			{
				throw new TimeoutException("waited " + timeoutSeconds + " s for " + what + "; the screen shows:" + Environment.NewLine
					+ string.Join(Environment.NewLine, StandIn.ScreenText.Select(t => "  " + t)));
			}
		}

		// The text drawn in the last frame that equals text, or else the first that contains it.
		public ScreenText Find(string text)
		{
			// An exact match wins over a partial one.
			return StandIn.ScreenText.FirstOrDefault(t => t.Text == text) ?? StandIn.Find(text);
		}

		public bool Shows(string text)
		{
			return Find(text) != null;
		}

		public ScreenText WaitFor(string text, float timeoutSeconds = 30f)
		{
			WaitUntil(() => Shows(text), "\"" + text + "\"", timeoutSeconds);
			return Find(text);
		}

		// Every text on screen, one per line.
		public string Screen
		{
			get { return string.Join(Environment.NewLine, StandIn.ScreenText.Select(t => t.Text)); }
		}

		// Clicks the middle of the text (waiting for it to show), then lets the click take effect.
		public void Click(string text)
		{
			ClickAt(WaitFor(text).Rect.center);
		}

		public void ClickAt(Vector2 at)
		{
			StandIn.Click(at);
			// Three frames for the click to take effect.
			Frames(3);
		}

		public void Type(string text)
		{
			StandIn.Type(text);
			Frames(2);
		}

		public void Key(KeyCode key)
		{
			StandIn.Key(key);
			Frames(2);
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				StandIn.RunFrame();
			}
		}

		// Clicks into the field that shows shown (its content or its placeholder), deletes what it shows, types value.
		public void Fill(ScreenText shown, string value)
		{
			ClickAt(shown.Rect.center);
			Type(new string('\b', shown.Text.Length) + value);
		}

		public void Fill(string shown, string value)
		{
			Fill(WaitFor(shown), value);
		}

		// Through the login dialog, as a user: opens it if needed (the bottom bar's Log in), fills both fields, presses Enter.
		public void LogIn(string email, string password)
		{
			if (!Shows("Save password"))
			{
				Click("Log in");
				WaitFor("Save password");
			}
			// The email field shows either its placeholder or an email saved earlier.
			Fill(Shows("Email") ? "Email" : email, email);
			// A filled password field shows asterisks; an empty one shows "Password".
			Fill(StandIn.ScreenText.FirstOrDefault(t => t.Text.Length > 0 && t.Text.All(c => c == '*')) ?? WaitFor("Password"), password);
			Key(KeyCode.Return);
		}

		// Logs in, then waits for the customer's name and for the login dialog to have gone (while it fades out it still
		// takes the clicks over its area).
		public void LogInAs(string email, string password, string name)
		{
			LogIn(email, password);
			WaitFor(name);
			WaitUntil(() => !Shows("Save password"), "the login dialog to close");
		}

		public void LogInAsDemo()
		{
			LogInAs("demo@privotia.local", "demo1234", "Demo Trader");
		}

		// The text find gives once it has been drawn at the same place three frames running and for seconds (a popping
		// dialog scales it, a list opens animated or fades in, taking no clicks until then).
		public ScreenText Steady(Func<ScreenText> find, string what, float seconds = 0f)
		{
			ScreenText found = null;
			int same = 0;
			Stopwatch still = new Stopwatch();
			WaitUntil(() =>
			{
				ScreenText t = find();
				// Any change of place, or a missing find, restarts both the frame count and the
				// stopwatch.
				bool moved = t == null || found == null || !t.Rect.Equals(found.Rect);
				same = moved ? 0 : same + 1;
				if (moved) still.Restart();
				found = t;
				return t != null && same >= 3 && still.Elapsed.TotalSeconds >= seconds;
			}, what + " to stay in place");
			return found;
		}

		public ScreenText Steady(string text)
		{
			return Steady(() => StandIn.ScreenText.FirstOrDefault(t => t.Text == text), "\"" + text + "\"");
		}

		// The money shown right of "Balance" in the bottom bar, or null.
		public string Balance()
		{
			ScreenText label = Find("Balance");
			// The nearest amount right of the label, on its line.
			ScreenText value = label == null ? null : StandIn.ScreenText.Where(t => t.Rect.y == label.Rect.y && t.Rect.x > label.Rect.x && t.Text.StartsWith("$"))
				.OrderBy(t => t.Rect.x).FirstOrDefault();
			return value == null ? null : value.Text;
		}

		// A client of the server stand-in, as another device or a browser (it takes the certificate the server made at its start).
		public static HttpClient Client()
		{
			return new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (m, c, ch, e) => true });
		}

		// Posts a form (name, value, name, value, …) and returns the answer.
		public static string Post(HttpClient http, string url, params string[] form)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			// A trailing name without a value is dropped; a repeated name keeps its last value.
			for (int i = 0; i + 1 < form.Length; i += 2) fields[form[i]] = form[i + 1];
			return http.PostAsync(url, new FormUrlEncodedContent(fields)).Result.Content.ReadAsStringAsync().Result;
		}

		public void Dispose()
		{
			// Both quits come before the server stops; the home is deleted last. A file still held
			// open leaves it behind.
			Application.Quit();
			StandIn.Quit();
			Server.Dispose();
			try
			{
				Directory.Delete(mHome, true);
			}
			catch (IOException) { }
		}

		private sealed class FreshContext : AssemblyLoadContext
		{
			public FreshContext() : base(isCollectible: true)
			{
			}

			protected override Assembly Load(AssemblyName name)
			{
				string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
				// Returning null leaves any other assembly to the default context, so it is shared
				// by every run.
				return sFresh.Contains(name.Name) && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
			}
		}
	}
}
