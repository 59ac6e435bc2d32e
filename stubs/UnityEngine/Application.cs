// Stand-in for UnityEngine (Unity's engine is not available here): Application, Debug and SystemInfo.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback sLogCallback;

		// Recorded for the host (StandIn.OpenedUrls); nothing is opened.
		public static void OpenURL(string url)
		{
			lock (StandIn.OpenedUrls) StandIn.OpenedUrls.Add(url);
		}

		// Recorded for the host (StandIn.QuitRequested), which ends the loop.
		public static void Quit() { StandIn.QuitRequested = true; }

		public static void RegisterLogCallback(LogCallback handler) { sLogCallback = handler; }

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool runInBackground { get; set; }

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(StandIn.PersistentPath);
				return StandIn.PersistentPath;
			}
		}
	}

	public static class Debug
	{
		// A player built for release.
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString(), string.Empty, LogType.Log); }

		public static void LogError(object message) { Write(message == null ? "Null" : message.ToString(), string.Empty, LogType.Error); }

		internal static void LogException(Exception e)
		{
			Write(e.GetType().Name + ": " + e.Message, e.StackTrace ?? string.Empty, LogType.Exception);
		}

		// To the console, to the host's list and to the registered callback.
		internal static void Write(string message, string stackTrace, LogType type)
		{
			if (type == LogType.Log) Console.WriteLine(message);
			else Console.Error.WriteLine(type + ": " + message + (stackTrace.Length > 0 ? Environment.NewLine + stackTrace : string.Empty));
			lock (StandIn.Log) StandIn.Log.Add(type == LogType.Log ? message : type + ": " + message);
			Application.LogCallback cb = Application.sLogCallback;
			if (cb != null)
			{
				try { cb(message, stackTrace, type); }
				catch (Exception e) { Console.Error.WriteLine("log callback failed: " + e); }
			}
		}
	}

	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		/// <summary>
		/// The graphics name and version are fixed at "none" and the memory at 0 here, while Unity
		/// reports the graphics device in use.
		/// </summary>
		public static string graphicsDeviceName { get { return "none"; } }
		public static string graphicsDeviceVersion { get { return "none"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string processorType { get { return RuntimeInformation.ProcessArchitecture + " x" + Environment.ProcessorCount; } }
		/// <summary>
		/// Gives the megabytes of memory the .NET GC may use, which a container limit can make less
		/// than the installed memory that Unity reports.
		/// </summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}
}
