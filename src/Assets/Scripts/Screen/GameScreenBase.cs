/*
 * Base for GUI screens that run as game states. LoadResources builds a full-screen GUILayoutPanel
 * named by LayoutName and a popup controller, lets the subclass add its children, then attaches
 * the controller and raises DoneLoading. Update, OnGUI, RefreshData and OnScreenSizeChanged all
 * use that panel, so loading must come first. Each update handles Escape navigation, runs the
 * layout and picks the cursor from the hover count, while entering or leaving the state closes all
 * popups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
    public abstract class GameScreenBase : GameState, IGUIContainer, IPopupContainer
    {
        /// <summary>
        /// Filled by AddChild but kept separate from the layout's children, which are what the
        /// Children property returns.
        /// </summary>
        private List<GUIComponent> mChildren = new List<GUIComponent>();
        public GameScreenBase(PrivotiaApplicationBase game, string name)
            : base(game, name)
        {

        }

        private GUILayoutPanel mScreenLayout;
        public GUILayoutPanel Layout { get { return mScreenLayout; } }

        public event System.Action DoneLoading;
        public abstract string LayoutName { get; }
        public override void StateEnter(params object[] args)
        {
            mMainController.CloseAll();
        }
        public override void StateExit()
        {
            mMainController.CloseAll();
        }
        protected abstract void AddChildren();
        public IGUIContainer GetParent()
        {
            return null;
        }

        public void RefreshData()
        {
            mScreenLayout.RefreshData();
        }
        public override void Update()
        {
            base.Update();

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Only whether BackScreen is null is checked. Null quits; any other value returns
                // to the previous state, or to "Main" when there is none, and the remembered
                // previous state is then cleared.
                if (BackScreen == null)
                {
                    Application.Quit();
                }
                else
                {
                    if (Game.StateMachine.PrevState == null)
                    {
                        Game.StateMachine.SwitchState("Main");
                    }
                    else
                    {
                        Game.StateMachine.SwitchState(Game.StateMachine.PrevState);
                    }
                    Game.StateMachine.ClearPrevState();
                }
            }
            // Reset before the layout update so the count reflects only this frame. Any positive
            // count selects the hand cursor, with its hotspot 4 pixels right of the corner.
            GUIButtonBase.MouseInCounter = 0;
            mScreenLayout.DoUpdate();
            if (GUIButtonBase.MouseInCounter > 0)
            {
                Cursor.SetCursor(GameBase.CursorIconHand, Vector2.right * 4.0f, CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(GameBase.CursorIconNormal, Vector2.zero, CursorMode.Auto);
            }
        }

        private GUIPopupController mMainController;
        public GUIPopupController Controller
        {
            get
            {
                return mMainController;
            }
        }
        public override void OnGUI()
        {
            // GUIWindow.StartFrame runs first, and the layout's GUI is then drawn inside one text
            // node.
            GUIWindow.StartFrame();
            GLRenderer.BeginTextNode();
            mScreenLayout.DoGUI();
            GLRenderer.EndTextNode();
            GLRenderer.BeginTextNode();

            GLRenderer.EndTextNode();
        }


        public bool AddChild(GUIComponent comp)
        {
            mChildren.Add(comp);
            return true;
        }

        public bool RemoveChild(GUIComponent comp)
        {
            return mChildren.Remove(comp);
        }

        public bool ContainsChild(GUIComponent comp)
        {
            return mChildren.Contains(comp);
        }

        public override void OnScreenSizeChanged()
        {
            mScreenLayout.Position = GameCommon.GetScreenRect();
            mMainController.RequestLayout();
        }

        public override void LoadResources()
        {
            mScreenLayout = new GUILayoutPanel(Game, LayoutName);
            mScreenLayout.Position = GameCommon.GetScreenRect();
           
            mMainController = new GUIPopupController(Game);
            AddChildren();
            // The controller is added to the layout only after AddChildren has run, so the
            // subclass's children are added to the panel before it.
            mScreenLayout.AddChild(mMainController);
            mScreenLayout.Parent = this;
            if (DoneLoading != null)
                DoneLoading();
        }
        /// <summary>
        /// The default target is "Main"; an override that returns null makes Escape quit the
        /// application.
        /// </summary>
        public virtual string BackScreen
        {
            get
            {
                return "Main";
            }
        }
        public void NotifyChildrenAncestorChanged()
        {

        }


        public IEnumerable<GUIComponent> Children
        {
            get {
                return mScreenLayout.Children;
            }
        }


        public bool IsTabEndPoint
        {
            get;
            set;
        }
    }
}
