/*
 * Builds the desk from a background, the asset type list, the position info panel, a no-trading
 * panel and the platform container. The last two are anchored with matchers taken from the panels
 * placed before them. Asset selections decide whether the platform is shown or a no-trading
 * caption is set. Platform switches refresh the asset list, and visibility changes enter or exit
 * the current platform.
 */
using System;
using AssemblyCSharp;
using UnityEngine;

namespace AssemblyCSharp
{
    public class GUIContainerDesk : GUILayoutPanel, IMVCItem
    {
        private GUIImage mBackground;

        public GUIContainerDesk(PrivotiaApplicationBase app): base(app,AppLayoutNames.Unity_Container_Desk)
        {
            AddChild(mBackground = new GUIImage(app, "Fill", app.Resources.DeskBackground.Name));
            AddChild(AssetTypeContainer = new GUIAssetTypeContainer(app));
            AssetTypeContainer.OverrideMatcher = new AppDeskMatcher(
                new GameCustomAnchorMatcher(new Vector2(0,0)),
                new GameCustomAnchorMatcher(new Vector2(0,0)),
                new GameCustomAnchorMatcher(new Vector2(1f,1f)),
                new GameCustomAnchorMatcher(new Vector2(0f,0f))
                );
            AddChild(PositionInfoContainer = new GUIContainerPositionInfo(app));
            PositionInfoContainer.OverrideMatcher = new AppDeskMatcher(
                new GameCustomAnchorMatcher(new Vector2(0, 0)),
                new GameCustomAnchorMatcher(new Vector2(0, 0)),
                new GameCustomAnchorMatcher(new Vector2(1f, 1f)),
                new GameCustomAnchorMatcher(new Vector2(1f, 1f))
                );

            AddChild(NoTradingLayout = new GUINoTradingLayout(app,AppLayoutNames.Unity_Container_Platform));
            NoTradingLayout.OverrideMatcher = new AppDeskMatcher(
                new GameCustomAnchorMatcher(new Vector2(0, 0)),
                AssetTypeContainer.OverrideMatcher,
                PositionInfoContainer.OverrideMatcher,
      			new GameCustomAnchorMatcher(new Vector2(1, 0))
                );

            AddChild(PlatfromContainer = new GUIContainerPlatform(app));
            PlatfromContainer.OverrideMatcher = new AppDeskMatcher(
                new GameCustomAnchorMatcher(new Vector2(0, 0)),
                NoTradingLayout.OverrideMatcher,
                NoTradingLayout.OverrideMatcher,
                new GameCustomAnchorMatcher(new Vector2(1, 0))
                );

            // After every platform switch the asset list is rebuilt for the selected game.
            PlatfromContainer.OnPlatformChanged += RefreshAssets;
            OnVisibleChanged += VisibleChanged;
			// Starting fully transparent lets the first tradable selection pass the Alpha < 0.1
			// check and play the appear animation.
			PlatfromContainer.Alpha = 0;
        }

        public GUIAssetTypeContainer AssetTypeContainer { get; private set; }
        public GUIContainerPositionInfo PositionInfoContainer { get; private set; }


        public GUIContainerPlatform PlatfromContainer { get; private set; }

        public GUINoTradingLayout NoTradingLayout { get; private set; }


        #region MVVM

        public void Initialize()
        {
            Game.Model.AssetSelectionModel.AssetSelectionChanged += OnAssetSelect;
        }

        private void OnAssetSelect(AssetSelectionModelItemData obj)
        {
            if (obj == null)
            {
                return;
            }

            // An empty NoTradingType marks a tradable asset; the alpha thresholds stop the
            // animation and TurnOn or ShutDown from repeating while already shown or hidden.
            if (obj.NoTradingType == string.Empty)
            {
                if (PlatfromContainer.Alpha < 0.1f)
                {
                    PlatfromContainer.StartAnimation(Game.CreateAnimation(Game.Resources.GraphApear.PopAnimation));
                    PlatfromContainer.TurnOn();
                }
            }
            else
            {
                if (PlatfromContainer.Alpha > 0.9f)
                {
                    PlatfromContainer.StartAnimation(Game.CreateAnimation(Game.Resources.GraphApear.PopBackAnimation));
                    PlatfromContainer.ShutDown();
                }
                // "NoTrading" and "CategoryEmpty" are the reasons GUIAssetTypeContainer sends; any
                // other reason leaves the caption unchanged.
                if(obj.NoTradingType == "NoTrading")
                {
                    NoTradingLayout.SetCaption("NoTradingCaption");

                }else if (obj.NoTradingType == "CategoryEmpty")
                {
                     NoTradingLayout.SetCaption("NoTradingCategoryCation");
                }
            }
        }
        #endregion

        /// <summary>
        /// Showing the desk enters the current platform and hiding it exits, which clears that
        /// platform's slots and streams.
        /// </summary>
        private void VisibleChanged()
        {
            if (PlatfromContainer != null)
            {
                PlatfromContainer.SetActive(Visible);
            }
        }


		#region IMVCItem implementation
		public override void RefreshData()
		{
			base.RefreshData();
		}
		#endregion


		public void RefreshAssets()
        {
            AssetTypeContainer.RefreshAssets();
        }

        /// <summary>
        /// EventHandler form used for OnPlatformChanged.
        /// </summary>
        public void RefreshAssets(object sender, EventArgs args)
        {
            RefreshAssets();
        }
    }
}
