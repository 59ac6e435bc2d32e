/*
 * Main trading screen with a caption, top game tabs, a side menu, the desk and a set of containers
 * and popup dialogs. It switches which container is visible as side items are chosen. AddChildren
 * builds the menus from item arrays that start empty. When the connection initializes, both item
 * sets are rebuilt from configuration and reset into the menus, and trade is selected again with
 * mRestart forcing the switch. sideItemSelected maps an item's index into mSideMenuComponents, so
 * that array must stay aligned with mSideMenuItems. Login events enable or disable the account
 * items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AssemblyCSharp;

/**
 * @brief Main screen, has tab selection with option games screens, and desk area.
 */
public class GameMainScreen : GameScreenBase, IGameSelectionInput, IMVCItem, IGameSelectionView, IViewBase
{
    /** @brief Event for selecting an item by index. */
    public event Action<object> IndexSelected;

    /** @brief Event when game is selected, in this case param is game id of game. */
    public event Action<string> GameSelected;

    /** @brief Top menu tabs for window, selecting changes the current game. */
    public GUIMultiSelect TopMenu { get; private set; }

    /** @brief Side menu, for selecting between other window screens. */
    public GUIMultiSelect SideMenu { get; private set; }

    /** @brief Bottom container where sell buttons are placed. */
    public GUIButtomContainer BottomContainer { get; private set; }

    /** @brief Version number label. */
    public GUIButton VersionLabel { get; private set; }

    /** @brief Main desk area for trading. */
    public GUIContainerDesk Desk { get; private set; }

    /** @brief Information container on the right of the Desk. */
    public GUIInfoContainer InfoContainer { get; private set; }

    /** @brief Dialog for updating app version. */
    public GUIUpdateDialog UpdateDialog { get; private set; }

    /** @brief Dialog for user account details and management of accounts. */
    public GUIMyAccountCountainer MyAccountContainer { get; private set; }

    /** @brief Positions tab, for selecting what positions to see. */
    public GUIMainPositionsContainer PositionsContainer { get; private set; }

    /** @brief Assets to be display in tread mode such as indicies and forex. */
    public GUIAssetIndexContainer AssetIndexContainer { get; private set; }

    /** @brief General dialog for confirmation of an action. */
    public ConfirmationDialog ConfirmationDialog { get; private set; }

    /** @brief Default popup that indicates server connection was lost. */
    public GUISessionLostNotification SessionLostNotification { get; private set; }

    /** @brief Default popup that indicates server incompatible certificate. */
    public GUISSLCheckNotification SSLCheckNotification { get; private set; }

    /** @brief Default popup confirming forex limit orders. */
    public GUIForexConfirmationDialog ForexConfirmationDialog { get; private set; }

    /** @brief Dialog for selling options before expiration. */
    public GUISellDialog SellDialog { get; private set; }

    /** @brief Dialog for rolling over forex position. */
    public GUIRolloverDialog RolloverDialog { get; private set; }

	/** @brief Dialog for double up */
	public GUIDoubleUpDialog DoubleUpDialog { get; private set; }

    /** @brief The login dialog box. */
    public GUIUserPopup LoginDialog { get; private set; }

    /** @brief Caption for top header. */
    public GUILabel Caption { get; private set; }

    /** @brief Dialog for showing banking history in table format. */
    public GUIBankingHisotryMainScreen BankingHistory { get; private set; }

    /** @brief Dialog for showing notifications in. */
	public GUINotificationDialog NotificationDialog { get; private set; }

    /** @brief Dialog for changing passwod. */
    public GUIPasswordDialog ChangePasswordDialog { get; private set; }

    /** @brief Dialog for showing the regulation summons */
    public GUIRegulationDialog RegulationDialog { get; private set; }

    /** @brief Dialog for retrying a lost connection. */
    public GUIConnectionErrorDialog ConnectionRetry { get; private set; }

    /** @brief Dialog layer for the dark shade when their is a popup */
    public GUIImage PopupShade { get; private set; }

    /** @brief Language selection flags. */
    public GUILanguageSelection LanguageSelection { get; private set; }

    /** @brief Loading screen between UI changes */
    public GUILoadingAnimation LoadingAnimation { get; private set; }

    /** @brief Regulation registration */
    public GUIRegulationRegistrationPopup RegulationRegistrationDialog { get; private set; }
    
    /// <summary>
    /// Items for the top game tabs. This stays empty until CreateTopItems runs, and AddChildren
    /// builds the top menu from whatever it holds at that moment.
    /// </summary>
    IGUIMultiSelectItem[] mTopMenuItems;
    IGUIMultiSelectItem[] mSideMenuItems;
    /// <summary>
    /// Holds the container for each side item at the same index as in mSideMenuItems. The trailing
    /// null lines up with the Exit item, which has no container.
    /// </summary>
    GUIComponent[] mSideMenuComponents;
    /// <summary>
    /// Every switchable container, hidden together when the screen is built and again on connection
    /// initialization. The loops that hide them skip the null entry.
    /// </summary>
    GUIComponent[] mAllComponents;
    /// <summary>
    /// Makes sideItemSelected run its switch logic even when the chosen container equals the
    /// current one. It starts true, is set again on connection initialization and is cleared by the
    /// next switch.
    /// </summary>
    bool mRestart = true;

    /// <summary>
    /// Id of the last accepted side item. It is written back to the side menu when a page refuses
    /// entry.
    /// </summary>
    String mCurrentSelection;
    GUIComponent mSelectedComponent;

    /// <summary>
    /// Its Update result gates the periodic asset index access check in Update.
    /// </summary>
    TimedAccumilator mUpdateAssetIndex = new TimedAccumilator(1);

    /// <summary>
    /// Set by the first TermsLoaded event. The connection initialization handler hides the loading
    /// animation only when this is already true.
    /// </summary>
    bool mTermsLoaded;

    /** @brief Used for sending the logs after repeated clicks on the version label */
    private int mCountVersionClicks = 0;
    /// <summary>
    /// Real time of the last reset of the version click count. Update clears the count once more
    /// than mTimeToClearVersionCount seconds have passed since this time.
    /// </summary>
    private float mLastTimeConsole = 0f;
    private float mTimeToClearVersionCount = 7f;  

    /**
     * @brief Constructor.
     *
     * @param app Application this UI feeds off.
     */
    public GameMainScreen(PrivotiaApplicationBase app)
        : base(app, "Main")
    {
        // Empty arrays let AddChildren build both menus before configuration is known. The real
        // items are supplied on connection initialization.
        mTopMenuItems = new IGUIMultiSelectItem[0];
        mSideMenuItems = new IGUIMultiSelectItem[0];

        DoneLoading += doneLoading;
    }

    /** @brief Creates the top menu items depending on configuration. */
    public void CreateTopItems()
    {
        var items = new List<IGUIMultiSelectItem>();
        
        items.Add(new ButtonMultiSelectItem("binary", Game.Resources.SpriteSheetCommon.Unity_Button_Binary.Name, Game.Resources.SpriteSheetCommon.Unity_Button_Binary_Active.Name, "binaryOption", false));
        items.Add(new ButtonMultiSelectItem("longTerm", Game.Resources.SpriteSheetCommon.Unity_Button_LongT.Name, Game.Resources.SpriteSheetCommon.Unity_Button_LongT_Active.Name, "longTerm", false)); 
        items.Add(new ButtonMultiSelectItem("pairs", Game.Resources.SpriteSheetCommon.Unity_Button_Pairs.Name, Game.Resources.SpriteSheetCommon.Unity_Button_Pairs_Active.Name, "pairs", false));
        items.Add(new ButtonMultiSelectItem("sixtySeconds", Game.Resources.SpriteSheetCommon.Unity_Button_60sec.Name, Game.Resources.SpriteSheetCommon.Unity_Button_60sec_Active.Name, "sixtySec", false));
        items.Add(new ButtonMultiSelectItem("forex", Game.Resources.SpriteSheetCommon.Unity_Button_Forex.Name, Game.Resources.SpriteSheetCommon.Unity_Button_Forex_Active.Name, "forex", false));

        // Drops each item whose id the configuration reports as disabled and keeps the rest in
        // listed order. For example, with pairs disabled the tabs are binary, longTerm,
        // sixtySeconds and forex.
        mTopMenuItems = items.Where(x => !Game.Model.Config.IsDisabled(x.Id)).ToArray();
    }

    /** @brief Creates the side menu items depending on configuration. */
    public void CreateSideItems()
    {
        List<IGUIMultiSelectItem> items = new List<IGUIMultiSelectItem>();

        items.Add(new ButtonMultiSelectItem("trade", Game.Resources.SpriteSheetCommon.Unity_Button_Trade.Name, Game.Resources.SpriteSheetCommon.Unity_Button_Trade_Active.Name, "MainScreenTrade", true));
        items.Add(new ButtonMultiSelectItem("MainScreenOpenPositions", Game.Resources.SpriteSheetCommon.Unity_Button_Positions.Name, Game.Resources.SpriteSheetCommon.Unity_Button_Positions_Active.Name, "MainScreenOpenPositions", true));

        if (Game.Model.Config.HasAssetIndex)
        {
            items.Add(new ButtonMultiSelectItem("MainScreenIconAssetIndex", Game.Resources.SpriteSheetCommon.Unity_Button_Assets.Name, Game.Resources.SpriteSheetCommon.Unity_Button_Assets_Active.Name, "MainScreenIconAssetIndex", true));
        }

        if (Game.Model.Config.ShowBankingHistory)
        {
            items.Add(new ButtonMultiSelectItem("MainScreenIconBankingHistory", Game.Resources.SpriteSheetCommon.Unity_Button_Banking.Name, Game.Resources.SpriteSheetCommon.Unity_Button_Banking_Active.Name, "MainScreenIconBankingHistory", true));
        }

        items.Add(new ButtonMultiSelectItem("MainScreenIconMyAccount", Game.Resources.SpriteSheetCommon.Unity_Button_MyAccount.Name, Game.Resources.SpriteSheetCommon.Unity_Button_MyAccount_Active.Name, "MainScreenIconMyAccount", true));
        items.Add(new ButtonMultiSelectItem("Exit", Game.Resources.SpriteSheetCommon.Unity_Button_Exit.Name, Game.Resources.SpriteSheetCommon.Unity_Button_Exit_Active.Name, "MainScreenExit", true)); 
        
        // Side items are added under the same conditions and in the same order as the components
        // below, so index i refers to the same page in both arrays.
        mSideMenuItems = items.ToArray();
        
        // For example, with no asset index but banking history shown, index 2 is banking history
        // in both arrays and index 4 is the null paired with Exit.
        List<GUIComponent> components = new List<GUIComponent>();
        
        components.Add(Desk);
        components.Add(PositionsContainer);

        if (Game.Model.Config.HasAssetIndex)
        {
            components.Add(AssetIndexContainer);            
        }

        if (Game.Model.Config.ShowBankingHistory)
        {
            components.Add(BankingHistory);
        }

        components.Add(MyAccountContainer);
        // Placeholder that keeps Exit's index aligned. sideItemSelected handles Exit before any
        // lookup.
        components.Add(null);
        
        mSideMenuComponents = components.ToArray();
    }

    /** @brief On Deposit button pressed go directly to deposit funds screen. */
    public void GoToDepositScreen()
    {
        // Selecting the account item first makes its container visible through sideItemSelected.
        // Only then is the container's own funds tab selected and invoked.
        SideMenu.SelectAndInvoke("MainScreenIconMyAccount");
        MyAccountContainer.MultiSelect.SelectAndInvoke("funds");
    }

    /** @copydoc SF::ViewBase::UnloadResources() */
    public override void UnloadResources()
    {

    }

    /** @copydoc SF::ViewBase::StateEnter() */
    public override void StateEnter(params object[] args)
    {

    }

    /** @copydoc SF::ViewBase::StateExit() */
    public override void StateExit()
    {

    }

    /// <summary>
    /// Raises GameSelected with the tab id, then switches the side menu back to trade if another
    /// page is showing. Finally it sets the caption from the game's term, but only when the model
    /// returns logic for that id.
    /// </summary>
    void topItemSelected(object sender, MultiSelectItemSelectedEventArgs e)
    {
        if (GameSelected != null)
            GameSelected(e.Id);

        if (SideMenu.SelectedItem != "trade")
        {
            SideMenu.SelectAndInvoke("trade");
        }

        if(e.Id != null)
        {
            var gameLogic = Game.Model.GetGameLogic(e.Id);

            if (gameLogic != null)
            {
                Caption.SetResourceText(gameLogic.GetTerm(Game.NativeTerms));
            }
        }
    }

    void sideItemSelected(object sender, MultiSelectItemSelectedEventArgs e)
    {
        GameLogger.DebugLog("selected", e.Index);

        // Exit logs out and returns before any container switch. Its SelectAndInvoke of trade runs
        // this handler again for the trade item.
        if (e.Id == "Exit")
        {
            Game.Model.UserModel.Logout();

            // Side menu to trade mode, so if they can't access it next time they log in.
            SideMenu.SelectAndInvoke("trade");

            return;
        }

        GUIComponent selected = null;

        // Looks for the container whose index matches the selected item and skips null slots. If
        // the index lands on a null or matches nothing, selected stays null.
        for (int i=0; i<mSideMenuComponents.Length; ++i)
        {
            var component = mSideMenuComponents[i];

            if (component == null) continue;

            if (i == e.Index)
            {
                selected = component;
                break;
            }
        }

        // The switch runs only when the target differs from the current page or a restart is
        // pending. Reselecting the showing page therefore skips Enter and Exit but still runs the
        // caption and menu updates below.
        if (selected != mSelectedComponent || mRestart)
        {
            mRestart = false;

            if (selected != null)
            {
                if (selected is IPageTabItem)
                {
                    // A page that refuses entry gets the previous side selection restored. The
                    // method then returns before any visibility change or field update.
                    if (!((IPageTabItem)selected).CanEnter())
                    {
                        SideMenu.SelectedItem = mCurrentSelection;
                        return;
                    }
                }

                // The new page becomes visible before the old page is exited and hidden. The new
                // page's Enter is called last, after the old page's Exit.
                selected.Visible = true;                
            }

            if (mSelectedComponent != null)
            {
                if (mSelectedComponent is IPageTabItem)
                {
                    ((IPageTabItem)mSelectedComponent).Exit();
                }

                mSelectedComponent.Visible = false;
            }

            if (selected is IPageTabItem)
            {
                ((IPageTabItem)selected).Enter();
            }
        }

        // Profit estimates are turned on in only one open-positions view at a time: the positions
        // page while it is selected, and the desk otherwise.
        if (e.Id == "MainScreenOpenPositions")
        {
            PositionsContainer.mInnerScreen.mOpenContainer.SetProfitEstimates = true;
            Desk.PositionInfoContainer.mOpen.SetProfitEstimates = false;
        }
        else
        {
            PositionsContainer.mInnerScreen.mOpenContainer.SetProfitEstimates = false;
            Desk.PositionInfoContainer.mOpen.SetProfitEstimates = true;
        }

        // Every side selection resets the desk's asset type filter to show all assets, not only
        // favorites.
        Desk.AssetTypeContainer.FavoriteOnly = false;

        // On trade, the caption and top tab follow the first selected game, or both are cleared
        // when no game is selected. Any other page clears the current position's asset selection,
        // shows the item id as caption and deselects the top tab.
        if (e.Id == "trade")
        {
            Desk.RefreshAssets();

            var current = Game.Model.GameSelectionModel.SelectedGames.FirstOrDefault();

            if (current != null)
            {
                Caption.SetResourceText(current.GetTerm(Game.NativeTerms));
                TopMenu.SelectedItem = current.GameName;
            }
            else
            {
                TopMenu.SelectedItem = null;
                Caption.SetResourceText(string.Empty);
            }
        }
        else
        {
            Game.Model.AssetSelectionModel.SelectForCurrentPosition(null);

            if (e.Id != null)
            {
                Caption.SetResourceText(e.Id);
            }

            TopMenu.SelectedItem = null;
        }

        // These are recorded only on paths that reach the end. The Exit and refused-entry paths
        // return earlier and leave both fields unchanged.
        mCurrentSelection = e.Id;
        mSelectedComponent = selected;
    }

    /** @copydoc SF::IMVCView::RefreshView() */
    public void RefreshView()
    {
        // Only syncs the top tab to the first selected game. With no selected game, the tab is
        // left as it was.
        var current = Game.Model.GameSelectionModel.SelectedGames.FirstOrDefault();

        if (current != null)
            TopMenu.SelectedItem = current.GameName;
    }

    /** @copydoc CG::Layout::GUILayoutPanel::Update() */
    public override void Update()
    {
        base.Update();

        // The access check runs only when the accumulator reports a tick, the container exists and
        // configuration has an asset index. Any exception from the check is swallowed, so the rest
        // of Update still runs.
        if (mUpdateAssetIndex.Update() && AssetIndexContainer != null && Game.Config.HasAssetIndex)
        {
            try
            {
                // Can the use enter the assets index
                if (AssetIndexContainer.CanEnter())
                {
                    SideMenu.SetEnabled("MainScreenIconAssetIndex", true);
                }
                else
                {
                    SideMenu.SetEnabled("MainScreenIconAssetIndex", false);
                }
            }
            catch { }
        }

        // Clears the version click count once more than seven seconds of real time have passed
        // since the last reset or log send.
        if (UnityEngine.Time.realtimeSinceStartup - mLastTimeConsole > mTimeToClearVersionCount)
        {
            mLastTimeConsole = UnityEngine.Time.realtimeSinceStartup;
            mCountVersionClicks = 0;
        }
    }

    /** @copydoc CG::Layout::GUILayoutPanel::AddChildren() */
    protected override void AddChildren()
    {
        // The caption is left-aligned and shown in upper case. topItemSelected and
        // sideItemSelected later fill it with game terms or item ids.
        Layout.AddChild(Caption = new GUILabel(Game, AppLayoutNames.Unity_Label_Screen_Caption, string.Empty, Game.Resources.MainCaptionFont));
        Caption.Alignment = UnityEngine.TextAnchor.MiddleLeft;
        Caption.ToUpper = true;

        Layout.AddChild(Desk = new GUIContainerDesk(Game));

        // Both menus are built from the item arrays as they stand now, which are still empty when
        // the screen is first built. The connection initialization handler resets them later.
        Layout.AddChild(TopMenu = new GUIMultiSelect(Game, AppLayoutNames.Unity_Multiselect_TopMenu, mTopMenuItems));
        Layout.AddChild(SideMenu = new GUIMultiSelect(Game, AppLayoutNames.Unity_Multiselect_LeftMenu, mSideMenuItems));

        TopMenu.OverrideMatcher = new GameCustomAnchorMatcher(new UnityEngine.Vector2(0, 0));
        SideMenu.OverrideMatcher = new GameCustomAnchorMatcher(new UnityEngine.Vector2(0, 0));

        SideMenu.OnItemSelected += sideItemSelected;
        TopMenu.OnItemSelected += topItemSelected;

        // The desk's matcher is derived from the top and side menu matchers. It is then shared
        // with the account, positions, asset index and banking containers so they occupy the
        // desk's area.
        Desk.OverrideMatcher = new AppDeskMatcher(TopMenu.OverrideMatcher, SideMenu.OverrideMatcher, new GameCustomAnchorMatcher(new UnityEngine.Vector2(0, 1)), new GameCustomAnchorMatcher(new UnityEngine.Vector2(0, 0)));

        Layout.AddChild(VersionLabel = new GUIButton(Game, AppLayoutNames.Unity_Version_Number, null));
        VersionLabel.SetText(Game.Resources.VersionNumberFont, UnityEngine.TextAnchor.MiddleRight, "ver " + Game.Version);
        VersionLabel.OnClick += HandleOnClickVersionLabel;

        Layout.AddChild(LoadingAnimation = new GUILoadingAnimation(Game, AppLayoutNames.Unity_Main_Loader, Game.Resources.SpriteSheetCommon.Unity_Loading_Round_small.Name));

        Layout.AddChild(BottomContainer = new GUIButtomContainer(Game));

        Layout.AddChild(SSLCheckNotification = new GUISSLCheckNotification(Game));

        Layout.AddChild(SessionLostNotification = new GUISessionLostNotification(Game));

        Layout.AddChild(ConfirmationDialog = new ConfirmationDialog(Game));
        
        Layout.AddChild(ForexConfirmationDialog = new GUIForexConfirmationDialog(Game));

        Layout.AddChild(MyAccountContainer = new GUIMyAccountCountainer(Game, AppLayoutNames.Unity_Container_Desk));

        Layout.AddChild(BankingHistory = new GUIBankingHisotryMainScreen(Game, AppLayoutNames.Unity_Container_Desk));

        Layout.AddChild(SellDialog = new GUISellDialog(Game));

        Layout.AddChild(RolloverDialog = new GUIRolloverDialog(Game));

		Layout.AddChild(DoubleUpDialog = new GUIDoubleUpDialog(Game));

        Layout.AddChild(LoginDialog = new GUIUserPopup(Game));

        Layout.AddChild(RegulationRegistrationDialog = new GUIRegulationRegistrationPopup(Game));

        Layout.AddChild(NotificationDialog = new GUINotificationDialog(Game));

        Layout.AddChild(ChangePasswordDialog = new GUIPasswordDialog(Game));

        Layout.AddChild(InfoContainer = new GUIInfoContainer(Game));

        Layout.AddChild(RegulationDialog = new GUIRegulationDialog(Game));

        Layout.AddChild(ConnectionRetry = new GUIConnectionErrorDialog(Game));

        Layout.AddChild(UpdateDialog = new GUIUpdateDialog(Game));

        // Each dialog is registered as a popup with the default popup resource, so it is shown and
        // hidden through the controller rather than by visibility switching.
        UpdateDialog.MakePopup(Game.Resources.DefultPopup, true);
                
        ChangePasswordDialog.MakePopup(Game.Resources.DefultPopup, true);
        ConfirmationDialog.MakePopup(Game.Resources.DefultPopup, true);
        SessionLostNotification.MakePopup(Game.Resources.DefultPopup, true);
        SSLCheckNotification.MakePopup(Game.Resources.DefultPopup, true);
        ForexConfirmationDialog.MakePopup(Game.Resources.DefultPopup, true);
        SellDialog.MakePopup(Game.Resources.DefultPopup, true);
        RolloverDialog.MakePopup(Game.Resources.DefultPopup, true);
        DoubleUpDialog.MakePopup(Game.Resources.DefultPopup, true);
        LoginDialog.MakePopup(Game.Resources.DefultPopup, true);

        RegulationRegistrationDialog.MakePopup(Game.Resources.DefultPopup, true);

        NotificationDialog.MakePopup(Game.Resources.DefultPopup, true);
        RegulationDialog.MakePopup(Game.Resources.DefultPopup, true);
        ConnectionRetry.MakePopup(Game.Resources.DefultPopup, true);

        LoginDialog.OverrideMatcher = new GameProportionalStrechLayoutMatcher();
        RegulationRegistrationDialog.OverrideMatcher = new GameProportionalStrechLayoutMatcher();

        MyAccountContainer.OverrideMatcher = Desk.OverrideMatcher;
        
        Layout.AddChild(PositionsContainer = new GUIMainPositionsContainer(Game, AppLayoutNames.Unity_Container_Desk));
        Layout.AddChild(AssetIndexContainer = new GUIAssetIndexContainer(Game, AppLayoutNames.Unity_Container_Desk));
        
        PositionsContainer.OverrideMatcher = Desk.OverrideMatcher;
        AssetIndexContainer.OverrideMatcher = Desk.OverrideMatcher;
        BankingHistory.OverrideMatcher = Desk.OverrideMatcher;

        // The info container's matcher takes the desk's matcher as one of its parts, so the info
        // container is positioned relative to the desk.
        InfoContainer.OverrideMatcher = new AppDeskMatcher(new GUIRelativeDistanceMatcher(Game), Desk.OverrideMatcher, new GUIRelativeDistanceMatcher(Game), new GameStretchMatcher());

        // Unlike mSideMenuComponents, this set does not depend on configuration. It exists only so
        // every page can be hidden at once.
        mAllComponents = new GUIComponent[] { Desk, PositionsContainer, AssetIndexContainer, BankingHistory, MyAccountContainer, null };

        foreach (var component in mAllComponents)
        {
            if (component != null)
                component.Visible = false;
        }

        // The desk starts as the only visible page, and its open positions show profit estimates
        // to match the trade selection.
        Desk.Visible = true;

        Desk.PositionInfoContainer.mOpen.SetProfitEstimates = true;

        Layout.AddChild(LanguageSelection = new GUILanguageSelection(Game, AppLayoutNames.Unity_Lang_Flag));

        Layout.AddChild(PopupShade = new GUIImage(Game, "Fill", Game.Resources.SpriteSheetCommon.Unity_Popup_Shade.Name));

        // The shade animates in on every controller pop and animates back out on clear.
        Controller.OnPop += () => { PopupShade.StartAnimation(Game.CreateAnimation(Game.Resources.PopupShade.PopAnimation)); };
        Controller.OnClear += () => { PopupShade.StartAnimation(Game.CreateAnimation(Game.Resources.PopupShade.PopBackAnimation)); };

        // The group is set on the shared loading animation resource before that resource is used
        // to make the popup.
        Game.Resources.LoadingAnimation.Group = 50;

        LoadingAnimation.MakePopup(Game.Resources.LoadingAnimation, true);
    }

    /** @brief Actions on clicking the version label */
    private void HandleOnClickVersionLabel()
    {
        // Reaching five clicks inside the reset window sends all logs and the console, then
        // restarts the count. For example, clicks 1 to 4 only count, and click 5 makes the count
        // 5, which exceeds 4 and triggers the send.
        mCountVersionClicks++;

        if (mCountVersionClicks > 4)
        {
            GameLogger.SendAllLogs();
            GameLogger.SendConsole();
            mLastTimeConsole = UnityEngine.Time.realtimeSinceStartup;
            mCountVersionClicks = 0;
        }
    }

    /** @brief Shows the loading animation when loading is done */
    void doneLoading()
    {
        // Wired to DoneLoading in the constructor. It pops the loading animation; TermsLoaded or
        // connection initialization pops it back.
        LoadingAnimation.Pop();
    }

    /** @brief Shows the loading animation so the user can't see the screen update */
    public void ShowLoadingAnimation()
    {
        // Skips when the animation has not been created yet, since AddChildren is what creates it.
        if (LoadingAnimation != null)
        {
            LoadingAnimation.Pop();
        }
    }


    /** @copydoc SF::IMVCView::Open() */
	public void Open() { }

    /** @copydoc SF::IMVCView::Close() */
	public void Close() { }

    /// <summary>
    /// Returns the side menu to trade before disabling the account items, so the page left showing
    /// is not one of the disabled ones.
    /// </summary>
    void LoggedOut(object sender, EventArgs e)
    {
        // Side menu to trade mode, so if they can't access it next time they log in.
        SideMenu.SelectAndInvoke("trade");

        SideMenu.SetEnabled("MainScreenOpenPositions", false);
        SideMenu.SetEnabled("MainScreenIconBankingHistory", false);
        SideMenu.SetEnabled("MainScreenIconMyAccount", false);
        SideMenu.SetEnabled("Exit", false);
    }

    /// <summary>
    /// Re-enables the four items that logout and connection initialization disable.
    /// </summary>
    void LoggedIn(object sender, PlatformLoggedInEventArgs e)
    {
        SideMenu.SetEnabled("MainScreenOpenPositions", true);
        SideMenu.SetEnabled("MainScreenIconBankingHistory", true);
        SideMenu.SetEnabled("MainScreenIconMyAccount", true);
        SideMenu.SetEnabled("Exit", true);
    }

    /** @brief Set event handlers to default behaviour for the game's view. */
    public void Initialize()
    {
        // Every connection reattempt brings up the loading animation again.
        Game.Model.QualityModel.ConnectionReattempt += () =>
        {
            ShowLoadingAnimation();
        };

        ((PrivotiaApplication)Game).TermsLoaded += () =>
        {
            // Only the first TermsLoaded event hides the animation and sets the flag. Later events
            // change nothing.
            if (!mTermsLoaded)
            {
                if(LoadingAnimation != null)
                {
                    LoadingAnimation.PopBack();
                }

                mTermsLoaded = true;
            }
        };

        // Runs on each connection initialization, so the menus and pages are rebuilt every time
        // the connection initializes.
        Game.Model.Connection.OnInitialized += (sender, e) =>
        {
            CreateTopItems();
            CreateSideItems();
            TopMenu.ResetItems(mTopMenuItems);
            SideMenu.ResetItems(mSideMenuItems);

            var openPos = SideMenu.GetItem("MainScreenOpenPositions");

            if (openPos is GUITabItem)
            {
                ((GUITabItem)openPos).SetOpenPositionNotification();
            }

            // Clearing the current container, hiding every page and setting mRestart forces the
            // trade selection below to show and enter the desk, even if the desk was the previous
            // page.
            mSelectedComponent = null;

            foreach (var component in mAllComponents)
            {
                if (component != null)
                    component.Visible = false;
            }

            mRestart = true;

            SideMenu.SelectAndInvoke("trade");

            // Selects the first game tab that configuration left enabled, if there is one.
            if (mTopMenuItems.Length > 0)
                TopMenu.SelectAndInvoke(mTopMenuItems[0].Id);

            // The account items start disabled here and are enabled by LoggedIn.
            SideMenu.SetEnabled("MainScreenOpenPositions", false);
            SideMenu.SetEnabled("MainScreenIconBankingHistory", false);
            SideMenu.SetEnabled("MainScreenIconMyAccount", false);
            SideMenu.SetEnabled("Exit", false);

            // If terms are loaded we can destroy the loading screen
            if (mTermsLoaded && LoadingAnimation != null)
            {
                // Hides the loading animation here only when terms have already loaded. Otherwise
                // the TermsLoaded handler hides it when the terms arrive.
                LoadingAnimation.PopBack();
            }

            // When the version check without the update dialog returns false, the retry dialog's
            // button layout is set with true.
            if (!Game.Model.QualityModel.CheckVersionWithoutOpenUpdateDialog())
            {
                ConnectionRetry.SetButtonsLayout(true);
            }
        };

        // The login and logout handlers are attached here, so Initialize must run before the first
        // login or logout for the side items to follow them.
        Game.Model.UserModel.OnLoggedIn += LoggedIn;
        Game.Model.UserModel.OnLoggedOut += LoggedOut;
    }

    /** @copydoc CG::Layout::GUILayoutPanel::LayoutName */
    public override string LayoutName { get { return AppLayoutNames.binary; } }
}
