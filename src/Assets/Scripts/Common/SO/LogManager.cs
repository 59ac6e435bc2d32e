/*
 * Exposes logging switches and a thread factory. In debug builds, Start copies this component's
 * inspector booleans into the static ShouldLog flags, which other code reads without needing a
 * reference to the component. When thread logging is on, CreateNewThread wraps each thread body so
 * that ThreadCount rises when the thread is created and falls after the body returns.
 */
using System.Threading;

using UnityEngine;

public class LogManager : MonoBehaviour
{

    /// <summary>
    /// Counts threads made by CreateNewThread while ShouldLogThreads was true, from their creation
    /// until their body returns.
    /// </summary>
    static private int mInternalThreadCount = 0;

    static public int ThreadCount { get { return mInternalThreadCount; } }

    public bool LogThreads = false;
    public bool LogStreamer = false;
    public bool LogDrawables = false;
    public bool LogSystemInfo = false;
    public bool LogLayout = false;
    public bool LogJson = false;
    public bool LogAny = false;

    static public bool ShouldLogThreads = false;
    static public bool ShouldLogStreamer = false;
    static public bool ShouldLogDrawables = false;
    static public bool ShouldLogSystemInfo = false;
    static public bool ShouldLogLayout = false;
    static public bool ShouldLogJson = false;
    static public bool ShouldLogAtAll = false;

	// Use this for initialization
	void Start()
	{
		// Outside debug builds the static flags keep their false defaults, whatever the inspector
		// fields say.
		if(Debug.isDebugBuild)
		{
			ShouldLogLayout = LogLayout;
			ShouldLogJson = LogJson;
			ShouldLogAtAll = LogAny;
            ShouldLogThreads = LogThreads;
            ShouldLogStreamer = LogStreamer;
            ShouldLogDrawables = LogDrawables;
            ShouldLogSystemInfo = LogSystemInfo;
		}
    }

    static public Thread CreateNewThread(ThreadStart thread)
    {
        // With thread logging off, the body runs unwrapped and the count is not touched.
        if(!ShouldLogThreads)
        {
            return new Thread(thread);
        }

        ++mInternalThreadCount;
        Thread t = new Thread(() => {
            thread();
            ThreadClosed();
        });

        return t;
    }

    static private void ThreadClosed()
    {
        --mInternalThreadCount;
    }
	
	// Update is called once per frame
	void Update()
	{
	
	}


}
