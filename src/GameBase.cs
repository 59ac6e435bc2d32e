/*
 * Unity MonoBehaviour base that boots the game and pumps each frame. Start runs FinishDownloading,
 * which sets up platform settings, logging, timers, input, resources and factories, then builds
 * and starts the state machine from the subclass's InitialState, States and InitialParams. Until
 * that finishes, mLoaded stays false and Update, OnGUI and OnApplicationQuit do nothing. After
 * that, each frame feeds resources, the FrameUpdate event, the subclass hook and the state machine
 * in a fixed order.
 */
using System;
using System.IO;
using UnityEngine;
using AssemblyCSharp;

public abstract class GameBase : MonoBehaviour
{
    public static Texture2D CursorIconNormal;
    public static Texture2D CursorIconHand;
    public static Texture2D CursorIconText;
       
    [NonSerialized]
    public GameResources mResources;
    private GameResourceManager mResourceManager;
    private GUITimedInterpolatorFactory mInterpolatorFactory;
    private GUIAnimationFactory mAnimationFactory;
    
    private GameStateMachine mMachine;

    private int mLastWidth;
    private bool? mLastFullScreen;
    private int mLastHeight;
    private bool mLoaded;
    private IGameInputContract mMyInputContract;
    private Resolution mFullScreenResolution;
    private TimedAccumilator mGCCollect = new TimedAccumilator(4);

    protected abstract ScreenConfiguration[] SupportedConfigurations { get; }
    public abstract object[] InitialParams { get; }
    public abstract GameState[] States { get; }
    public abstract String InitialState { get; }

    public event Action FrameUpdate;

    public IGameInputContract Input
    {
        get { return mMyInputContract; }
    }
    public GameStateMachine StateMachine
    {
        get { return mMachine; }
    }
    public GameResourceManager ResourceManager
    {
        get { return mResourceManager; }
    }

    public GUIComponentAnimation CreateAnimation(GUIAnimationInfo animation , IGameInterpolator interp)
    {
        return mAnimationFactory.Create(interp, animation);
    }

    /// <summary>
    /// Builds the interpolator from the animation's own Interpolator description; the other
    /// overload lets the caller supply one.
    /// </summary>
    public GUIComponentAnimation CreateAnimation(GUIAnimationInfo animation)
    {
        IGameInterpolator interp = CreateInterpolator(animation.Interpolator);
        return mAnimationFactory.Create(interp, animation);
    }

    public GUIInterpolatorBase CreateInterpolator(GUIInterpolatorInfo info)
    {
        return mInterpolatorFactory.Create(info);
    }

    public virtual void PreStart()
    {

    }

    public void FinishDownloading()
    {
        Debug.Log("finish loading");
        // Every object under the prefabs resources folder is instantiated first, so the scene
        // contains them before the lookups below.
        foreach (GameObject go in Resources.LoadAll("prefabs"))
        {
            Debug.Log(go.name);
            Instantiate(go);
        }

        Screen.orientation = ScreenOrientation.LandscapeLeft;
        int refresheRate = Screen.currentResolution.refreshRate;

        Screen.sleepTimeout = -1;
        Application.runInBackground = true;

        // The cast requires the concrete subclass to be the application type the logger expects;
        // otherwise it throws InvalidCastException.
        GameLogger.Start((PrivotiaApplication)this);

        TimeMeasurement.Start();
        
        RTL.Init();

        MiniTimer.StartAll();

        mLastWidth = Screen.width;
        mLastHeight = Screen.height;


        mMyInputContract = CreateInputContract();
        // A ResourcesMonobehavior must exist in the scene by now, for example from the prefabs
        // above. Otherwise FindObjectOfType returns null and the field access throws.
        mResources = FindObjectOfType<ResourcesMonobehavior>().mCopy;

        IGameLanguageResource lang = new GameLanguageDefaultResource(mResources);
        mResourceManager = new GameResourceManager(mResources, lang , SupportedConfigurations);

        mInterpolatorFactory = new GUITimedInterpolatorFactory();

        mAnimationFactory = new GUIAnimationFactory();

        // The machine is built after the resource manager and factories, because Start below calls
        // every state's LoadResources and the initial StateEnter.
        mMachine = new GameStateMachine(InitialState, States);

        PreStart();

        mMachine.Start(InitialParams);

        OnStart();

        // Set last, so the per-frame callbacks never run on a half-initialized game.
        mLoaded = true;

    }

     public T PublicFindObjectOfType<T>() where T : UnityEngine.Object
     {
         return FindObjectOfType<T>();
     }

    void Start()
    {
        Debug.Log("start");

        FinishDownloading();
        
        CursorIconNormal = Resources.Load("Cursor Icons/CursorIconNormal") as Texture2D;
        CursorIconHand = Resources.Load("Cursor Icons/CursorIconHand") as Texture2D;
        CursorIconText = Resources.Load("Cursor Icons/CursorIconText") as Texture2D;
    }

    void Update()
    {
        if (!mLoaded)
        {
            return;
        }

        if(mGCCollect.Update())
        {
            GC.Collect();
        }

        // Outside play mode only the subclass hook runs; input, resize handling and the state
        // machine are skipped.
        if (!UnityEngine.Application.isPlaying)
        {
            OnUpdate();
            return;
        }

        if (Input.IsEscape)
        {
            UnityEngine.Application.Quit();
        }
        GUIScrollList.UpdateFocus();
        GUIComponent.UpdateMouseData(this);

        if (mLastFullScreen == null)
        {
            mLastFullScreen = UnityEngine.Screen.fullScreen;
            mFullScreenResolution = Screen.currentResolution;
        }

        // A change in either dimension notifies every state, then the new size is stored so the
        // notification fires once per resize.
        bool widthChange = mLastWidth != Screen.width;
        if (widthChange || mLastHeight != Screen.height)
        {
            mMachine.ScreenSizeChange();
            mLastWidth = Screen.width;
            mLastHeight = Screen.height;
        }

        if (mResources != null)
        {
            mResources.Update();
        }

        if (mResourceManager != null)
        {
            mResourceManager.Update();
        }

        if (FrameUpdate != null)
        {
            FrameUpdate();
        }

        // Subclass and FrameUpdate work runs before the state machine's Update, which first
        // applies any switch requested earlier in this frame.
        OnUpdate();

        mMachine.Update();
        MiniTimer.UpdateAll();
        GameLogger.FlushLogs();
        TimeMeasurement.Update();
    }

    void OnGUI()
    {
        if (!mLoaded)
        {
            return;
        }
        // Layout events are skipped, so input and drawing run only for the other GUI event types.
        if (UnityEngine.Event.current.type == EventType.Layout)
        {
            return;
        }

        mMyInputContract.OnGUI();
        mMachine.OnGUI();
        
        // DoGUI runs between StartGL and DoneGl, after the input contract and the current state's
        // OnGUI.
        GLRenderer.StartGL();

        DoGUI();
        GLRenderer.DoneGl();
    }

    public abstract IGameInputContract CreateInputContract();
    public abstract void OnStart();
    public abstract void OnEnd();

    public abstract void OnUpdate();
    public abstract void DoGUI();

    void OnApplicationQuit()
    {
        if (!mLoaded)
        {
            return;
        }
        // Disposing the machine exits the current state and unloads all states before the
        // subclass's OnEnd. The logger is ended last, so messages from the steps above are still
        // captured.
        WebSocket2.OnApplicationQuit();
        mMachine.Dispose();
        OnEnd();
        MiniTimer.EndAll();
        GameLogger.End();
    }
}
