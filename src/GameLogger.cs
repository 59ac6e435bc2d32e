/*
 * Captures every Unity log message into a bounded in-memory history, prints the game's own logs to
 * the console, and posts exception reports to the application's server. Start creates one shared
 * instance and registers AllLogHandler as Unity's log callback; End unregisters it. Messages,
 * errors and server sends from background threads are queued, then replayed by Update, which
 * GameBase reaches each frame through FlushLogs. Reports are filtered by a numeric level, capped
 * per device through PlayerPrefs, and posted as forms by a coroutine on the application object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;

namespace AssemblyCSharp
{
    /// <summary>
    /// One captured log entry, stamped with the UTC time at which it was created.
    /// </summary>
    public class LogObject
    {
        public string Message;
        public string Trace;
        public LogType Type;
        public DateTime Date;

        public LogObject(string message, string stackTrace, LogType type)
        {
            Message = message;
            Trace = stackTrace;
            Type = type;
            Date = DateTime.UtcNow;
        }
    }

    public class GameLogger
    {
        /// <summary>
        /// A report is sent only when the configured level is at least the report's level, so lower
        /// numbers are sent more readily. Levels that share a number are filtered together.
        /// </summary>
        public const int LogLevel_Over350Mb = 1;
        public const int LogLevel_Exception = 1;
        public const int LogLevel_InvalidResponse = 2;
        public const int LogLevel_LongServerRespond = 3;
        public const int LogLevel_LongStreamerRespond = 3;

        private Queue<LogObject> mLogsQueue;
        private PrivotiaApplication mApp;
        /// <summary>
        /// Null before Start and after End. Static methods that dereference it without a check need
        /// Start to have run.
        /// </summary>
        public static GameLogger mInstance;

        /// <summary>
        /// Lines logged from background threads wait here until Update replays them on its calling
        /// thread.
        /// </summary>
        private ConcurrentQueue<string> mLogs;
        private ConcurrentQueue<string> mErrors;

        private static bool mIsDebugBuild;
        private bool mHasReportedOnMemory;

        /// <summary>
        /// Starts at the exception level, so only level-1 reports go out until OnInitialized reads
        /// the configured level.
        /// </summary>
        private static int mLogLevel = LogLevel_Exception;

        private int mMaxNumOfLogReportToServer = 100;
        /// <summary>
        /// Size cap of the history kept in mLogsQueue.
        /// </summary>
        private int mMaxNumOfLogs = 1000;
        private TimedAccumilator mSystemLog = new TimedAccumilator(30f);

        private GameLogger()
        {
            // This field is static, so before the first Start it is false and Log and DebugLog
            // print nothing.
            mIsDebugBuild = Debug.isDebugBuild;
            mLogs = new ConcurrentQueue<string>();
            mErrors = new ConcurrentQueue<string>();
        }

        /// <summary>
        /// Reuses an existing instance, but each call replaces the history and registers the
        /// callback again, so earlier entries are dropped.
        /// </summary>
        public static void Start(PrivotiaApplication app)
        {
            if (mInstance == null)
            {
                mInstance = new GameLogger();
            }

            mInstance.mApp = app;
            mInstance.mLogsQueue = new Queue<LogObject>();
            UnityEngine.Application.RegisterLogCallback(mInstance.AllLogHandler);
            DebugLog("Version: " + app.Version);
        }


        public static void OnInitialized()
        {
            // Requires Start to have run and the application model and config to be available.
            mLogLevel = mInstance.mApp.Model.Config.LogLevel;
        }

        public static void End()
        {
            UnityEngine.Application.RegisterLogCallback(null);
            mInstance = null;
        }

        /// <summary>
        /// Prints nothing in non-debug builds; a null value is printed as the word null instead of
        /// throwing.
        /// </summary>
        public static void DebugLog(string tag, object log)
        {
            if (mIsDebugBuild)
            {
                if (log == null)
                {
                    Log(tag + " : null");
                }
                else
                {
                    Log(tag + " : " + log.ToString());
                }
            }
        }

        public static void DebugLog(object log)
        {
            if (mIsDebugBuild)
            {
                if (log == null)
                {
                    Log("null");
                }
                else
                {
                    Log(log.ToString());
                }
            }
        }

        public static void Log(object log)
        {
            if (log == null)
            {
                Log("null");
            }
            else
            {
                Log(log.ToString());
            }
        }

        /// <summary>
        /// Appends the current stack trace to the text. Unlike Log, errors are printed in every
        /// build.
        /// </summary>
        public static void ErrorLog(object log)
        {
            if (log == null)
            {
                ErrorLog("null object at" + Environment.StackTrace);
            }
            else
            {
                ErrorLog(log.ToString() + " at " + Environment.StackTrace);
            }
        }

        /// <summary>
        /// Before Start, the message itself is lost; only a warning is printed, and only when not
        /// on a background thread.
        /// </summary>
        public static void ErrorLog(string log)
        {
            if (mInstance == null)
            {
                if (!Thread.CurrentThread.IsBackground)
                {
                    UnityEngine.Debug.Log("Warning , game logger not initialized");
                }
            }
            else
            {
                // Errors from background threads are queued and printed later by Update on its
                // calling thread.
                if (Thread.CurrentThread.IsBackground)
                {
                    mInstance.mErrors.Enqueue(log);
                }
                else
                {
                    UnityEngine.Debug.LogError(log);
                }
            }
        }

        public static void Log(string log)
        {
            if (mIsDebugBuild)
            {
                if (mInstance == null)
                {
                    if (!Thread.CurrentThread.IsBackground)
                    {
                        UnityEngine.Debug.Log("Warning , game logger not initialized");
                    }
                    return;
                }

                if (Thread.CurrentThread.IsBackground)
                {
                    mInstance.mLogs.Enqueue(log);
                }
                else
                {
                    UnityEngine.Debug.Log(log);
                }
            }
        }


        /// <summary>
        /// Called from GameBase.Update each frame; does nothing when the logger is not started.
        /// </summary>
        public static void FlushLogs()
        {
            if (mInstance != null)
            {
                mInstance.Update();
            }
        }

        /// <summary>
        /// Each of the three queues is drained by at most six entries per call, so a burst spreads
        /// over several frames. For example, 15 queued lines print over three calls as 6, 6 and 3.
        /// </summary>
        public void Update()
        {
            if(mLogs == null)
            {
                return;
            }

            // System info is logged only when LogManager allows it and the accumulator reports it
            // is due.
            if(LogManager.ShouldLogSystemInfo)
            {
                if(mSystemLog.Update())
                {
                    LogSystemInfo();
                }
            }

            int limit = 6;
            string temp;
            while (limit > 0 && mLogs.TryDequeue(out temp))
            {
                limit --;
                DebugLog(temp);
            }
            limit = 6;
            while(limit > 0 && mErrors.TryDequeue(out temp))
            {
                limit --;
                ErrorLog(temp);
            }

            limit = 6;
            WaitCallback cb;
            while(limit > 0 && mPostQueue.TryDequeue(out cb))
            {
                limit --;
                // Queued callbacks use no state, so null is passed.
                cb(null);
            }

            // Checked on every call but reported once per logger instance. The 350000000 bytes are
            // the 350 MB named in the message, and level 1 passes even the default filter.
            if(!mHasReportedOnMemory && GC.GetTotalMemory(false) > 350000000)
            {
                mHasReportedOnMemory = true;
                ReportToServer("System memory exceeded 350 MB", string.Empty, LogLevel_Over350Mb, false);
            }
        }

        /// <summary>
        /// Requires a started logger. With the configured level at 2, an InvalidResponse report (2)
        /// passes and a LongServerRespond report (3) is dropped. When printed, the console line
        /// also reaches AllLogHandler through Unity's callback as an Error entry, which is only
        /// stored. The direct call below stores it again as an Exception, which is sent.
        /// </summary>
        public static void ReportToServer(string logString, string trace , int reportLogLevel , bool printInConsole )
        {
            if (mLogLevel >= reportLogLevel)
            {
                if (printInConsole)
                {
                    ErrorLog(logString);
                }
                mInstance.AllLogHandler(logString, trace, UnityEngine.LogType.Exception); 
            }
        }

        private ConcurrentQueue<WaitCallback> mPostQueue = new ConcurrentQueue<WaitCallback>();
        /// <summary>
        /// Shared buffer reused across calls; setting Length to 0 clears it before each use.
        /// </summary>
        private static StringBuilder build = new StringBuilder();
        /// <summary>
        /// Any failure while building or printing the line is swallowed.
        /// </summary>
        public static void LogSystemInfo()
        {
            try
            {
                build.Length = 0;
                build.Append("Thread Count ");
                build.AppendLine(GetThreadCount().ToString());
                build.Append("Application Memory ");
                build.AppendLine(GC.GetTotalMemory(false).ToString());

                DebugLog(build.ToString());
            }
            catch
            { }
        }

        /// <summary>
        /// Returns -1 when LogManager's count cannot be read.
        /// </summary>
        public static int GetThreadCount()
        {
            try
            {
                return LogManager.ThreadCount;
            }
            catch (Exception ex)
            { }

            return -1;
        }

        /// <summary>
        /// The counter lives in PlayerPrefs, so it persists across runs, and it is raised before
        /// the check. The first report stores 1 and is sent, the 99th stores 99 and is sent, and
        /// from the 100th on nothing is sent while the counter keeps rising. Each field has its own
        /// try, so one failing lookup only omits that field.
        /// </summary>
        private void SendLogToServer(string logString, String stackTrace)
        {
            int totalSend = PlayerPrefs.GetInt("totalSend", 0);
            totalSend++;
            PlayerPrefs.SetInt("totalSend", totalSend);

            if (totalSend < mMaxNumOfLogReportToServer)
            {
                WWWForm form = new WWWForm();
                try
                {
                    form.AddField("ExceptionLog", logString);
                }
                catch
                { }
                try
                {
                    form.AddField("ExceptionTrace", stackTrace);
                }
                catch
                { }
                try
                {
                    form.AddField("Description", "Download Version: " + mApp.Version
                        + ", Time since startup: " + Time.realtimeSinceStartup);
                }
                catch
                { }

                try
                {
                    form.AddField("LabelName", mApp.Model.Connection.LabelName);
                }
                catch
                { }

                try
                {
                    // A missing account id is sent as 0.
                    if (mInstance.mApp.Model.CustomerSpecificData.id != null)
                    {
                        form.AddField("AccountNumber", mInstance.mApp.Model.CustomerSpecificData.id.ToString());
                    }
                    else
                    {
                        form.AddField("AccountNumber", "0");
                    }
                }
                catch
                { }

                try
                {
                    form.AddField("Processor", SystemInfo.processorType);
                }
                catch
                { }
                try
                {
                    form.AddField("Graphics", SystemInfo.graphicsDeviceName);
                }
                catch
                { }
                try
                {
                    form.AddField("GraphicsMemory", SystemInfo.graphicsMemorySize.ToString());
                }
                catch
                { }
                try
                {
                    form.AddField("OS", SystemInfo.operatingSystem);
                }
                catch
                { }
                try
                {
                    form.AddField("SystemMemory", SystemInfo.systemMemorySize.ToString() + " App GC Memory " + GC.GetTotalMemory(false));
                }
                catch
                { }
                try
                {
                    form.AddField("AppResolution", Screen.width + "/" + Screen.height);
                }
                catch
                { }
                try
                {
                    form.AddField("DateTime", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                catch
                { }
                try
                {
                    form.AddField("ScreenAmount", "");
                }
                catch
                { }
                try
                {
                    form.AddField("DirectXVersion", "");
                }
                catch
                { }
                try
                {
                    form.AddField("OpenglVersion", "");
                }
                catch
                { }

                try
                {
                    form.AddField("RenderingApi", SystemInfo.graphicsDeviceVersion);
                }
                catch
                { }

                try
                {
                    form.AddField("sourcePlatform", "download-win");
                }
                catch
                { }

                // The post runs as a coroutine on the application object, so this must run on
                // Unity's main thread; AllLogHandler defers background callers to Update for that
                // reason.
                mApp.StartCoroutine(Send(mApp.BaseUrl + "/logger", form));
            }
        }

        /// <summary>
        /// Registered as Unity's log callback and also called by ReportToServer. The entry is added
        /// first and the oldest is dropped afterwards, so the history never exceeds mMaxNumOfLogs:
        /// with 1000 entries held, the 1001st pushes out the first. Only Exception entries are
        /// sent, and from a background thread the send is deferred to Update's callback queue.
        /// </summary>
        private void AllLogHandler(string logString, String stackTrace, LogType type)
        {
            mLogsQueue.Enqueue(new LogObject(logString, stackTrace, type));
            if (mLogsQueue.Count > mMaxNumOfLogs)
            {
                mLogsQueue.Dequeue();
            }

            if (type == LogType.Exception)
            {
                if (Thread.CurrentThread.IsBackground)
                {
                    mPostQueue.Enqueue(new WaitCallback((object state) =>
                        {
                            SendLogToServer(logString, stackTrace);
                        }));
                }
                else
                {
                    SendLogToServer(logString, stackTrace);
                }
            }
        }


        /// <summary>
        /// Yields the request until it completes. The progress and response lines go through
        /// ErrorLog, so they reach AllLogHandler as Error entries, which are stored but not sent;
        /// sending a report therefore never triggers another.
        /// </summary>
        private IEnumerator Send(string logUrl, WWWForm form)
        {
            ErrorLog("Finished www begin");
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers["User-Agent"] = "spot_download_app";
            WWW www = new WWW(logUrl, form.data, headers );
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                DebugLog(www.error);
            }
            else
            {
                ErrorLog("Finished www post");
                ErrorLog("www response: " + www.text);
            }
        }

        /// <summary>
        /// Overwrites a file in the persistent data folder with the whole history, three lines per
        /// entry (date and message, trace, blank), then asks the OS to open it. Requires a started
        /// logger.
        /// </summary>
        public static void SendConsole()
        {
            using (StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/DownloadLogFile.txt"))
            {
                foreach (var log in mInstance.mLogsQueue)
                {
                    writer.WriteLine(log.Date + " " + log.Message);
                    writer.WriteLine(log.Trace);
                    writer.WriteLine(string.Empty);
                }
            }

            Application.OpenURL(Application.persistentDataPath + "/DownloadLogFile.txt");
        }


        /// <summary>
        /// Builds the same form as SendLogToServer, but with empty exception fields and a fixed
        /// suffix on the description. It is not counted against the per-device limit. Requires a
        /// started logger.
        /// </summary>
        public static void SendAllLogs()
        {
            WWWForm form = new WWWForm();
            try
            {
                form.AddField("ExceptionLog", string.Empty);
            }
            catch
            { }
            try
            {
                form.AddField("ExceptionTrace", string.Empty);
            }
            catch
            { }

            string trace = "\ndsdsds";

            try
            {
                form.AddField("Description", "Download Version: " + mInstance.mApp.Version
                        + ", Time since startup: " + Time.realtimeSinceStartup + trace);
            }
            catch
            { }


            try
            {
                form.AddField("LabelName", mInstance.mApp.Model.Connection.LabelName);
            }
            catch
            { }

            try
            {
                if (mInstance.mApp.Model.CustomerSpecificData.id != null)
                {
                    form.AddField("AccountNumber", mInstance.mApp.Model.CustomerSpecificData.id.ToString());
                }
                else
                {
                    form.AddField("AccountNumber", "0");
                }
            }
            catch
            { }

            try
            {
                form.AddField("Processor", SystemInfo.processorType);
            }
            catch
            { }
            try
            {
                form.AddField("Graphics", SystemInfo.graphicsDeviceName);
            }
            catch
            { }
            try
            {
                form.AddField("GraphicsMemory", SystemInfo.graphicsMemorySize.ToString());
            }
            catch
            { }
            try
            {
                form.AddField("OS", SystemInfo.operatingSystem);
            }
            catch
            { }
            try
            {
                form.AddField("SystemMemory", SystemInfo.systemMemorySize.ToString() + " App GC Memory " + GC.GetTotalMemory(false));
            }
            catch
            { }
            try
            {
                form.AddField("AppResolution", Screen.width + "/" + Screen.height);
            }
            catch
            { }
            try
            {
                form.AddField("DateTime", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            catch
            { }
            try
            {
                form.AddField("ScreenAmount", "");
            }
            catch
            { }
            try
            {
                form.AddField("DirectXVersion", "");
            }
            catch
            { }
            try
            {
                form.AddField("OpenglVersion", "");
            }
            catch
            { }

            try
            {
                form.AddField("RenderingApi", SystemInfo.graphicsDeviceVersion);
            }
            catch
            { }

            try
            {
                form.AddField("sourcePlatform", "download-win");
            }
            catch
            { }

            mInstance.mApp.StartCoroutine(mInstance.Send(mInstance.mApp.BaseUrl + "/logger", form));
        }
    }
}// namespace
