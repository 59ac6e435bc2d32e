using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// Application root. It wires the platform connection to the MVC parts and controls the order
    /// they are initialized in.
    /// </summary>
    public abstract class PrivotiaApplicationBase : GameBase
    {
        public event Action TermsLoaded;
        public event Action OnApplicationEnd;
        public const string NoTerm = "No Term";
        public static float LastTimeSessionPreserved = 0f;
        /// <summary>
        /// 600 seconds.
        /// </summary>
        protected float mTimeToPreserveSession = 60f * 10f;//10 min preserve
        public Dictionary<string, string> mValues = new Dictionary<string, string>();
        public AppStyles Styles { get; private set; }
        [NonSerialized]
        public AudioSource MySource;

        private IAppInformation mAppInformation;
        public bool Serialize = false;



        class PlayAudioEntry
        {
            public IGameAudioClip clip;
            public float PlayTime;
        }
        private List<PlayAudioEntry> mSounds = new List<PlayAudioEntry>();

        
        // if set each time the application will start with fresh new state ignoring 
        // the stored state.It is useful when debugging.It should be set to false
        // in the release version.
        public static bool ClearAllTermsSettings { get; set; }
        public AppMainModel Model { get; private set; }
        //
        // MVC main Ciews and controls 
        //
        public IAppMainView View { get; private set; }
        public IAppMainController Controller { get; private set; }

        static PrivotiaApplicationBase()
        {
            // Starts true. UpdateTerms sets it to false once terms arrive from the platform.
            ClearAllTermsSettings = true;
        }
        protected PrivotiaApplicationBase()
            : base()
        {
        }
        public abstract IAppMainView CreateView();
        public abstract IAppMainController CreateController();
        //
        // simple decimal formatting - means number is from 0 to 99.99999 - 5 number after point 
        //
        private static string mSimpleDecimalFormat = "{0:0.00000}";
        /// <summary>
        /// Two decimals, for example 12.5 becomes "12.50". Both formats use the current culture's
        /// decimal separator.
        /// </summary>
        private static string mSimpleDecimalDepositFormat = "{0:0.00}";

        public static string FormatSimpleDecimal(decimal val)
        {
            return string.Format(mSimpleDecimalFormat, val);
        }

        public static string FormatSimpleDecimalDeposit(decimal val) 
        {
            return string.Format(mSimpleDecimalDepositFormat, val);
        }

        private AppPlatformTerms mTerms;
        public AppPlatformTerms NativeTerms
        {
            get
            {
                if (mTerms == null)
                {
                    mTerms = new AppPlatformTerms();
                }
                return mTerms;
            }
        }
        private bool mMVCInitialized = false;

        public IAppConfig Config
        {
            get
			{
				return PlatformConnection.Config;
            }
        }
        public AppGUIConstants Constants { get; private set; }
        public AppResources Resources
        {
            get
            {
                return mResources as AppResources;
            }
        }

        protected abstract IPlatformConnection CreatePlatformConnection();
        private IPlatformConnection mPlatformConnection = null;
		/// <summary>
		/// Created on first access. PreStart is that first access, so every handler below attaches
		/// to the same instance the model receives.
		/// </summary>
		private IPlatformConnection PlatformConnection
		{
			get{
                if (mPlatformConnection == null)
                {
                    mPlatformConnection = CreatePlatformConnection();
                }
                return mPlatformConnection;
			}
		}

        public IAppInformation Information
        {
            get
            {
                if (mAppInformation == null)
                {
                    mAppInformation = new DefaultAppInformation();
                }

                return mAppInformation;
            }
        }
        public static long GameTimeInMillis
        {
            get
            {
                // Based on local DateTime.Now, so the value jumps when the device clock or its
                // daylight-saving offset changes.
                return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            }
        }
        public static double GameTime
        {
            get{
				return GameTimeInMillis / (double)1000.0;
            }
        }

        private List<IMVCItem> mToInitilize = new List<IMVCItem>();

        public abstract void RefreshData();

        public String Version = string.Empty;
        //
        // in order to pause background application analytics session should also be stopped.
        // so here OnApplicationPause also calls model OnApplicationPause regardless of On of the mvc classes
        // might catch it (althugh it will be received by them as well)
        //
        private void OnApplicationPause(bool pause)
        {
            if (Model != null)
            {
                Model.OnApplicationPause(pause);
            }
        }
        public void StopAllSound()
        {
            MySource.Stop();
        }
        public void PlayAudioClip(IGameAudioClip audioClip)
        {
            if (audioClip != null)
            {
                audioClip.PlayOnAudioSource(MySource);
            }
        }
        /// <summary>
        /// The delay is in real seconds, independent of time scale. OnUpdate plays the clip once
        /// that moment has passed.
        /// </summary>
        public void PlayAudioClip(float delay, IGameAudioClip audioClip)
        {
            PlayAudioEntry e = new PrivotiaApplicationBase.PlayAudioEntry();
            e.PlayTime = delay + UnityEngine.Time.realtimeSinceStartup;
            e.clip = audioClip;
            mSounds.Add(e);
        }
        public int GlobalRank
        {
            get
            {
                return 1320;
            }
        }
        public int LocalRank
        {
            get
            {
                return 4;
            }
        }
        //
        // input contract that allows only one finger OnMouseDown 
        public override IGameInputContract CreateInputContract()
        {
            return new SimpleInputContract();
        }
        //
        // empty params is used when starting app directly , otherwise you can also start with params but not
        // through Unity Editor but through bundle_video_player_script.js
        //
        public override object[] InitialParams
        {
            get
            {
                return new object[0];
            }
        }
        /// <summary>
        /// Handlers are subscribed and the model is built before OnStart calls
        /// PlatformConnection.Initialize, so no platform event can arrive without a listener.
        /// </summary>
        public override void PreStart()
        {
            base.PreStart();
            Styles = new AppStyles(this);
            GUIComponent.OnComponentCreated += ComponentCreated;

            PlatformConnection.OnInitialized += Initialized;
            PlatformConnection.OnLanguageChanged += UpdateTerms;

            PlatformConnection.OnLoggedIn += LoggedIn;
            PlatformConnection.OnPlatformReady += PlatformReady;
            PlatformConnection.ConnectionFailed += ConnectionLost;
            PlatformConnection.OnError += Error;


            View = CreateView();
            Controller = CreateController();
            Model = new AppMainModel(this, PlatformConnection, View, Controller);
        }

        private void ComponentCreated(GUIComponent component)
        {
            // View and Controller are skipped here because OnStart initializes them explicitly.
            if (object.ReferenceEquals(component, View) ||
                object.ReferenceEquals(component, Controller))
            {
                return;
            }
            if (component is IMVCItem)
            {// a tree component never passes to abs view since it doesn't get its abs-parent 
             // in the compoent construct time and since that there is no generic way to
             // connect its sub hirarchy to its abs parent
             // so here we connect manyually the sub hirarchy using the same interface that
             // abs uses to connect it self
                IMVCItem ch = (IMVCItem)component;
                // Components created before OnStart are queued. Those created afterwards are
                // initialized right away.
                if (mMVCInitialized)
                {
                    ch.Initialize();
                }
                else
                {
                    mToInitilize.Add(ch);
                }
            }
        }

        public void DestoryObject(UnityEngine.Object obj)
        {
            UnityEngine.Object.DestroyImmediate(obj);
        }

        public override void OnStart()
        {
            mValues["Language"] = BuildInfo.GetLangInfo();

            Model.Initialize();

            // Set before the initialization calls, so components created while they run are
            // initialized at once rather than added to the list iterated below.
            mMVCInitialized = true;

            View.Initialize();

            // An object acting as both view and controller is initialized only once.
            if (!object.ReferenceEquals(View, Controller))
            {
                Controller.Initialize();
            }

            foreach (IMVCItem item in mToInitilize)
            {
                item.Initialize();
            }

            mToInitilize.Clear();
            //
            // call Initialize last so model has handlers ready in case View and Controller start sending events
            //
            PlatformConnection.Initialize();
        }
        private void UpdateTerms(object sender, EventArgs args)
        {
            // once the terms recieved for sure direct loading of the language should be avoided and allow
            // CreateModel => defaultLoadValues load it from proper file probably downloaded from server
            ClearAllTermsSettings = false;
            ResourceManager.SetLanguage(new AppTermsLanguageSource(
                                            PlatformConnection.PlatformLanguage));
            if (TermsLoaded != null)
            {
                TermsLoaded();
            }
        }
        private void Initialized(object sender, EventArgs args)
        {
            UnityEngine.Debug.Log("initialized");
            RefreshData();
            // The URL is stored only when the config provides one. Otherwise any earlier stored
            // value stays.
            if (Config.NewVersionUrl != null)
            {
                PlayerPrefs.SetString("UpdateUrl", Config.NewVersionUrl);
            }
            GameLogger.OnInitialized();
        }
        private void LoggedIn(object sender, PlatformLoggedInEventArgs args)
        {
        }

        protected virtual void Error(object sender, PlatformErrorEventArgs args)
        {

            UnityEngine.Debug.Log("error");
            if (args.Message != null)
            {
                UnityEngine.Debug.Log("error message : " + args.Message);
            }
            if (args.Id != null)
            {
                UnityEngine.Debug.Log("error id : " + args.Id);
            }
        }

        private void PlatformReady(object sender, EventArgs args)
        {
            UnityEngine.Debug.Log("Platform ready");
            RefreshData();
        }

        private void ConnectionLost(object sender, EventArgs args)
        {
            UnityEngine.Debug.Log("connection lost");
        }

        public override void OnEnd()
        {
            if (Model != null)
            {
                Model.OnEnd();
            }
            if (OnApplicationEnd != null)
            {
                OnApplicationEnd();
            }

        }

        /// <summary>
        /// Plays entries that are due and returns true so RemoveAll drops them. Each entry plays
        /// exactly once.
        /// </summary>
        private bool audioPred(PlayAudioEntry ent)
        {
            if (ent.PlayTime < UnityEngine.Time.realtimeSinceStartup)
            {
                PlayAudioClip(ent.clip);
                return true;
            }
            return false;
        }

        public override void OnUpdate()
        {
            if (!Application.isPlaying && Serialize)
            {
                Serialize = false;
            }

            // Reads the field rather than the property, so Update never creates the connection.
            // Model.Update relies on PreStart having run.
            if (mPlatformConnection != null)
            {
                mPlatformConnection.Update();
            }
            Model.Update();
            float realTimeSecKnown = Time.realtimeSinceStartup;


            mSounds.RemoveAll(this.audioPred);
        }
        public override void DoGUI()
        {
        }
    }
}
