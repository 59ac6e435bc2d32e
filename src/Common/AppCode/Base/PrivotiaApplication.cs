using System;
using UnityEngine;

namespace AssemblyCSharp
{
    //
    // the application placed in the scene: one state (the main screen), its view and controller,
    // and the connection to the platform's server at BaseUrl
    //
    public class PrivotiaApplication : PrivotiaApplicationBase
    {
        // the web site of the platform, set in the scene
        public string BaseUrl;

        private GameMainScreen mMainScreen;
        private AppMainViewController mViewController;

        private void Awake()
        {
            Version = BuildInfo.BuildId;
        }

        //
        // created when first asked for: the state machine takes it before PreStart, and its components
        // read it while they are built
        //
        public GameMainScreen MainScreen
        {
            get
            {
                if (mMainScreen == null)
                {
                    mMainScreen = new GameMainScreen(this);
                }
                return mMainScreen;
            }
        }

        public override GameState[] States
        {
            get
            {
                return new GameState[] { MainScreen };
            }
        }

        public override string InitialState
        {
            get
            {
                return "Main";
            }
        }

        protected override ScreenConfiguration[] SupportedConfigurations
        {
            get
            {
                return new ScreenConfiguration[] { new ScreenConfiguration(1920, 1080) };
            }
        }

        public IGameViewInfo GetGameViewInfo(string gameName)
        {
            switch (gameName)
            {
                case PlatformGameNames.BinaryGame:
                    return new BinaryGameViewInfo(this);
                case PlatformGameNames.LongTerm:
                    return new LongTermGameViewInfo(this);
                case PlatformGameNames.Pairs:
                    return new PairsGameViewInfo(this);
                case PlatformGameNames.SixtySeconds:
                    return new SixtySecGameViewInfo(this);
            }
            return null;
        }

        public override IAppMainView CreateView()
        {
            if (mViewController == null)
            {
                mViewController = new AppMainViewController(this);
            }
            return mViewController;
        }

        public override IAppMainController CreateController()
        {
            return (IAppMainController)CreateView();
        }

        protected override IPlatformConnection CreatePlatformConnection()
        {
            return new NewPlatformConnection(this, BaseUrl);
        }

        public override void RefreshData()
        {
            MainScreen.RefreshData();
        }

        //
        // a request whose certificate failed the check (SecureCheck) pops the SSL check notice
        //
        protected override void Error(object sender, PlatformErrorEventArgs args)
        {
            base.Error(sender, args);
            if (args.Id == "SecureCheck")
            {
                MainScreen.SSLCheckNotification.Pop();
            }
        }

        //
        // a logged in user left idle for mTimeToPreserveSession is asked to keep the session
        //
        public override void OnUpdate()
        {
            base.OnUpdate();
            if (!Model.Connection.IsLoggedIn || Input.IsDown)
            {
                LastTimeSessionPreserved = Time.realtimeSinceStartup;
            }
            else if (Time.realtimeSinceStartup - LastTimeSessionPreserved > mTimeToPreserveSession)
            {
                LastTimeSessionPreserved = Time.realtimeSinceStartup;
                MainScreen.SessionLostNotification.Pop();
            }
        }
    }
}
