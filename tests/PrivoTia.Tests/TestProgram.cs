using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
				MethodInfo method = (MethodInfo)tests.ManifestModule.ResolveMethod(body.Method.MetadataToken);
				object target = null;
				if (body.Target != null)
				{
					Type type = tests.GetType(body.Target.GetType().FullName);
					FieldInfo single = type.GetField("<>9", BindingFlags.Static | BindingFlags.Public);
					target = single != null ? single.GetValue(null) : Activator.CreateInstance(type);
				}
				tests.GetType(typeof(TestProgram).FullName).GetMethod(nameof(RunHere), BindingFlags.Static | BindingFlags.NonPublic)
					.Invoke(null, new object[] { method, target, serverOptions });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			finally
			{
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
			StandIn.Click(WaitFor(text).Rect.center);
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
			StandIn.Click(shown.Rect.center);
			Frames(3);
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
			Fill(Shows("Email") ? "Email" : email, email);
			Fill(StandIn.ScreenText.FirstOrDefault(t => t.Text.Length > 0 && t.Text.All(c => c == '*')) ?? WaitFor("Password"), password);
			Key(KeyCode.Return);
		}

		public void Dispose()
		{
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
				return sFresh.Contains(name.Name) && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
			}
		}
	}
}
