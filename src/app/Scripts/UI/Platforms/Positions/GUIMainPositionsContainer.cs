/*
 * Wraps the positions screen in three tabs (open positions, expired positions and expired rates)
 * over a single inner GUIPositionsContainerScreen, alongside a notifications layout. Choosing a
 * tab makes the inner screen visible and switches its mode. The constructor selects the open tab
 * first.
 */
namespace AssemblyCSharp
{
    public class GUIMainPositionsContainer : GUIMultiselectContainer
    {
        public GUIMainPositionsContainer(PrivotiaApplicationBase app, string name)
            : base(app, name)
        {
            // ItemSelected dereferences mInnerScreen, so CreateMultiSelectComponents must already
            // have created it when this selection is invoked.
            MultiSelect.SelectAndInvoke("openPositions");
            AddChild(mNotifications = new GUINotificationPositionsScreenLayout(app, AppLayoutNames.Unity_Multiselect_Tabs_Left));
        }

        private GUINotificationPositionsScreenLayout mNotifications;

        public GUIPositionsContainerScreen mInnerScreen
        {
            get;
            private set;
        }

        protected override IGUIMultiSelectItem[] CreateMultiSelectItems()
        {
            GameFontInfo info = Game.Resources.MainPositionsContainerFont;
            // The first argument of each item is the id that ItemSelected compares; the third
            // tab's caption key differs from its id.
            var items = new IGUIMultiSelectItem[]
                {
                    new ButtonMultiSelectItem("openPositions",
                        Game.Resources.SpriteSheetCommon.Unity_Button_TAB_top_bottom.Name,
                        Game.Resources.SpriteSheetCommon.Unity_Button_TAB_top_bottom_Active.Name,
                        "openPositions",
                        info),
                    new ButtonMultiSelectItem("expiredPositions",
                        Game.Resources.SpriteSheetCommon.Unity_Button_TAB_middle.Name,
                        Game.Resources.SpriteSheetCommon.Unity_Button_TAB_middle_Active.Name,
                        "expiredPositions",
                        info),
                    new ButtonMultiSelectItem("expiredRates",
                        Game.Resources.SpriteSheetCommon.Unity_Button_TAB_top_bottom.Name,
                        Game.Resources.SpriteSheetCommon.Unity_Button_TAB_top_bottom_Active.Name,
                        "expiredRatesCaption",
                        info,true)

                };
            return items;
        }
        protected override void ItemSelected(MultiSelectItemSelectedEventArgs e)
        {
            mInnerScreen.Visible = true;
            // Any id other than "openPositions" or "expiredRates", including "expiredPositions",
            // falls through to the expired view.
            if (e.Id == "openPositions")
            {
                mInnerScreen.SetOpen();
            }
            else if (e.Id == "expiredRates")
            {
                mInnerScreen.SetRates();
            }
            else
            {
                mInnerScreen.SetExpired();
            }
        }

        protected override GUIComponent[] CreateMultiSelectComponents()
        {
            IGameLayoutScreenMatcher matcher = new AppDeskMatcher(
              new GameCustomAnchorMatcher(new UnityEngine.Vector2(0f, 0f), true),
              new GameCustomAnchorMatcher(new UnityEngine.Vector2(0f, 0f), true),
              new GameCustomAnchorMatcher(new UnityEngine.Vector2(1.0f, 1.0f)),
              new GameCustomAnchorMatcher(new UnityEngine.Vector2(1.0f, 1.0f)));

            var components = new GUIComponent[]
                {
                            mInnerScreen = new GUIPositionsContainerScreen(Game, AppLayoutNames.Unity_Myaccount_Layout)
            };
            // The inner screen is placed with the anchor matcher built above instead of its
            // default one.
            mInnerScreen.OverrideMatcher = matcher;
            return components;
        }
    }
}
