/*
 * Keeps one platform container per game model, keyed by game name, and shows one at a time.
 * Initialize creates them all, shows the "binary" one and then follows selected-game changes.
 * ShutDown and TurnOn act on every container at once, guarded by a flag so repeated calls do
 * nothing, and also hide or show the calendar widget.
 */
using System;
using AssemblyCSharp;
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
    public class GUIContainerPlatform : GUILayoutPanel, IMVCItem
    {
        private Dictionary<string, GUIAbstractPlatformContainer> mContainers = new Dictionary<string, GUIAbstractPlatformContainer>();
        private GUIAbstractPlatformContainer mPlatformContainer;
        private IGameLayoutScreenMatcher mPlatformMatcher;
        private bool mIsPlatformContainerShutDown;
        public GUIContainerPlatform(PrivotiaApplicationBase app):base(app, AppLayoutNames.Unity_Container_Platform)
        {
            mPlatformMatcher = new AppDeskMatcher(
                                new GameCustomAnchorMatcher(new Vector2(0, 0)),
                                new GameCustomAnchorMatcher(new Vector2(0, 0)),
                                new GameCustomAnchorMatcher(new Vector2(1f, 1f)),
                                new GameCustomAnchorMatcher(new Vector2(1f, 1f))
                                );
            
        }

        public GUIAbstractPlatformContainer Platform
        {
            get
            {
                return mPlatformContainer;
            }
        }
        public event EventHandler OnPlatformChanged;

        public void Initialize()
        {
            foreach (GameLogicBase logic in Game.Model.GameModels)
            {
                // Add throws if two game models share a name.
                mContainers.Add(logic.GameName ,logic.CreatePlatformComponent(Game , "Fill"));
            }
            SwitchPlatform("binary");
            Game.Model.GameSelectionModel.SelectedGameChanged += selectedGameChange;
        }

        private void selectedGameChange(object position, GameLogicBase game)
        {
            GameLogger.DebugLog("PlatformSwitch " + game.GameName);
            SwitchPlatform(game.GameName);
        }

        /// <summary>
        /// Does nothing while no platform is shown.
        /// </summary>
        public void SetActive(bool isActive)
        {
            if (mPlatformContainer == null)
            {
                return;
            }
            if (isActive)
            {
                mPlatformContainer.Enter();
            }
            else
            {
                mPlatformContainer.Exit();
            }
        }

        /// <summary>
        /// Switching to the name already shown does nothing and raises no event. Otherwise the old
        /// platform exits and is removed, then the new one is added, entered and refreshed. An
        /// unknown name leaves no platform shown, since TryGetValue stores null, yet
        /// OnPlatformChanged is still raised.
        /// </summary>
        public void SwitchPlatform(string platformId)
        {
            if (mPlatformContainer != null)
            {
                if (mPlatformContainer.PlatfromName == platformId)
                {
                    return;
                }
                mPlatformContainer.Exit();
				// Clears any shut-down state so the incoming platform starts switched on.
				TurnOn();
                RemoveChild(mPlatformContainer);
            }

            if (mContainers.TryGetValue(platformId, out mPlatformContainer))
            {
                AddChild(mPlatformContainer);
                mPlatformContainer.OverrideMatcher = mPlatformMatcher;
                mPlatformContainer.Enter();
                mPlatformContainer.RefreshData();
            }
            if (OnPlatformChanged != null)
            {
                OnPlatformChanged(this, EventArgs.Empty);
            }
        }

        public void ShutDown()
        {
            if (!mIsPlatformContainerShutDown)
            {
                foreach (GUIAbstractPlatformContainer container in mContainers.Values)
                {
                    container.ShutDown();
                }
                mIsPlatformContainerShutDown = true;
                ((PrivotiaApplication) Game).MainScreen.InfoContainer.WidgetCalendar.Visible = false;
            }
        }

        public void TurnOn()
        {
            if (mIsPlatformContainerShutDown)
            {
                foreach (GUIAbstractPlatformContainer container in mContainers.Values)
                {
                    container.TurnOn();
                }
                mIsPlatformContainerShutDown = false;
                // The calendar comes back only when the ShowCandle setting is on.
                if (Game.Model.Config.ShowCandle)
                {
                    ((PrivotiaApplication) Game).MainScreen.InfoContainer.WidgetCalendar.Visible = true;
                }
            }
        }
    }
}
