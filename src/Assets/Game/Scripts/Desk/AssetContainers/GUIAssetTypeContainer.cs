/*
 * Lists the tradable assets of the first selected game in a scroll list and lets the user narrow
 * it through a combobox. The combobox holds two fixed categories plus every asset type found, or
 * free text can be typed. RefreshAssets stores a lazy asset query and SetAssets calls
 * RefreshCombo, which rebuilds the type tables and combobox and then calls UpdateList to
 * repopulate, filter and auto-select. SelectAsset highlights the chosen row and raises
 * AssetSelected. Because the query is an iterator, each enumeration of mAssets reruns it against
 * the current game logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
    public class GUIAssetTypeContainer : GUIBackgroundLayoutPanel,  IAssetSelectionInput, IMVCItem, IAssetSelectionView, IViewBase
    {
        private string mLastType;
        /// <summary>
        /// Lazy sequence from GetTreadableAssets, or an empty array if UpdateList ran with nothing
        /// set; FirstOrDefault and every foreach over it rerun the query.
        /// </summary>
        private IEnumerable<AppPlatformAssetData> mAssets;
        private GameLogicBase mCurrentGameLogic;
        /// <summary>
        /// Lowercased text matched as a substring of asset names; after DoFilter at most one of
        /// mFilter and mTypeFilter is non-null.
        /// </summary>
        private string mFilter;
        /// <summary>
        /// Lowercased type key found through mReverseTypes; the two fixed category keys are handled
        /// specially by Filter.
        /// </summary>
        private string mTypeFilter;
        private GUIComponent mLastSelectedAsset;
        private long mSelectedAssetId = -1;
        private bool mNeedToGetTreadableAssets;

        private HashSet<string> mTypes = new HashSet<string>();
        /// <summary>
        /// Maps each lowercased translated type name to its lowercased key, so typed text can be
        /// recognised as a type, e.g. key "forex" translated "Currencies" gives "currencies" -&gt;
        /// "forex".
        /// </summary>
        private Dictionary<string, string> mReverseTypes = new Dictionary<string, string>();


        #region GameLogic

        /// <summary>
        /// Typing and finishing an edit in the combobox both rerun DoFilter, while picking a
        /// combobox item rebuilds the whole list through UpdateList.
        /// </summary>
        public GUIAssetTypeContainer(PrivotiaApplicationBase app) : base(app, 
            AppLayoutNames.Unity_Container_Assets_Info,
            AppLayoutNames.Unity_Container_Assets_Info,
            app.Resources.SpriteSheetCommon.Unity_Black_bg.Name)
        {
            DefaultMatcher = new GameRelativeDistanceMatcher(app.ResourceManager);
            AddChild(AssetList = new GUIScrollList(app, AppLayoutNames.Unity_ScrollList_Assets));
            AddChild(Combobox = new GUICombobox(app, AppLayoutNames.Unity_Combo_Asset_Type));
            Combobox.AutoClose = true;
            Combobox.ItemSelected += selected;
            Combobox.InnerItem.Selected.ToogleLabel(false);
            Combobox.InnerItem.Selected.TextChanged += TextChanged;
            Combobox.InnerItem.Selected.DoneEditing += TextChanged;
            Combobox.InnerItem.Selected.EmptyText = "tradeAllAssetsCategory";
            Combobox.InnerItem.Selected.SetFontInfo(app.Resources.AssetTypeSelectedFont);
            AssetList.OnItemSelected += assetListSelected;
            AssetList.Filter += Filter;
            AssetList.OverrideMatcher = new AppDeskMatcher(
                new GameCustomAnchorMatcher(new Vector2(0, 0)),
                new GameCustomAnchorMatcher(new Vector2(0, 0)),
                new GameCustomAnchorMatcher(new Vector2(1f, 1f)),
                new GameCustomAnchorMatcher(new Vector2(1f, 1f))
                );
        }

        #region events

        public event Action<object> IndexSelected;
        public event Action<GameLogicBase, AssetSelectionModelItemData> AssetFavoriteChanged;
        public event Action<AssetSelectionModelItemData> AssetSelected;

        #endregion

        #region IMVVMItem

        public void Open()
        {
        }

        public void Close()
        {
        }
        #endregion

        private GUIScrollList AssetList { get; set; }

        public GUICombobox Combobox { get; private set; }

        public bool FavoriteOnly { get; set; }

        #endregion



        private void OnLanguageChanged(object sender, EventArgs e)
        {
            UpdateList();
        }

        /// <summary>
        /// Value starts false and is set true when the row fails the active filter; rows without
        /// asset data always pass, and so do typed rows when their type is null.
        /// </summary>
        void Filter(GUIScrollList.FilterItemResult obj)
        {
            GUIAssetListItem item = obj.Component as GUIAssetListItem;
            AppPlatformAssetData data = item.AssetData;
            obj.Value = false;
            if (data == null)
            {
                return;
            }
            if (mTypeFilter != null)
            {
                // AddType stores keys lowercased, so the fixed keys are lowercased before
                // comparing; the all-assets category rejects nothing, and the favorites category
                // rejects non-favorites regardless of type.
                if(mTypeFilter == "tradeAllAssetsCategory".ToLower())
                {
                    return;
                }else if (mTypeFilter == "MainScreenMyAssets".ToLower())
                {
                    if (!item.IsFavorite())
                    {
                        obj.Value = true;
                    }
                    return;
                }

                if (data.type != null)
                {
                    if (data.type.ToLower() != mTypeFilter)
                    {
                        obj.Value = true;
                    }
                }
            }
            else if (mFilter != null)
            {
                // E.g. mFilter "eur" keeps "EUR/USD" because "eur/usd" contains it, and rejects
                // "Gold".
                string th = data.name.ToLower();
                if (!th.Contains(mFilter))
                {
                    obj.Value = true;
                }
            }
        }

        /// <summary>
        /// Picks one filter mode from the combobox text and asks the list to reapply Filter. Empty
        /// text clears both filters, and text equal to a translated type name sets the type filter
        /// to that key. Any other text becomes a name filter. E.g. with "currencies" -&gt; "forex"
        /// mapped, typing "Currencies" filters by type, while "curr" filters by name.
        /// </summary>
        void DoFilter()
        {
            string text = Combobox.InnerItem.Selected.Text.ToLower();
            GameLogger.DebugLog("filter line", text);
            if (text == null || text.Length == 0)
            {
                GameLogger.DebugLog("filter ", "set empty");
                mFilter = null;
                mTypeFilter = null;
                AssetList.InvokeFilter();
                return;
            }
            string typeText;
            if (mReverseTypes.TryGetValue(text, out typeText))
            {
                GameLogger.DebugLog("filter ", "set type");
                mTypeFilter = typeText;
                mFilter = null;
                AssetList.InvokeFilter();
                return;
            }
            GameLogger.DebugLog("filter ", "set string");
            mFilter = text;
            mTypeFilter = null;
            AssetList.InvokeFilter();
        }

        private void TextChanged(object sender, EventArgs e)
        {
            DoFilter();
        }

        #region IMVCItem

        public void Initialize()
        {
            // SelectedGameChanged is empty, so a game switch reaches this list through the
            // refreshes below or through GUIContainerDesk when the platform changes.
            Game.Model.GameSelectionModel.PostSelectedGameChanged += SelectedGameChanged;
            Game.Model.Connection.OnInitialized += this.PlatformReady;
            Game.Model.Connection.OnPlatformReady += this.PlatformReady;
            Game.Model.AssetSelectionModel.AssetSelectionChanged += HandleAssetSelectionChanged;
			Game.Model.Connection.OnLoggedIn += (sender, e) => RefreshAssets();
			Game.Model.Connection.OnLoggedOut += (sender, e )=> RefreshAssets();
            Game.TermsLoaded += OnLanguageChanged;
        }

        void HandleAssetSelectionChanged(AssetSelectionModelItemData obj)
        {
            if(mNeedToGetTreadableAssets)
            {
                mNeedToGetTreadableAssets = false;
            }
        }


        private void PlatformReady(object sender, EventArgs args)
        {
            RefreshAssets();
        }



        /// <summary>
        /// Yields nothing without game logic or when it is not tradable; otherwise yields each
        /// asset from its option filter that passes the expiry and favorite checks. The body runs
        /// only when the sequence is enumerated, not when RefreshAssets calls it.
        /// </summary>
        private IEnumerable<AppPlatformAssetData> GetTreadableAssets()
        {

            if (mCurrentGameLogic != null)
            {
                if (!mCurrentGameLogic.IsTradable())
                {
                    yield break;
                }

                foreach (AppPlatformAssetData data in mCurrentGameLogic.OptionFilter.TradableAssets())
                {



                    // An asset of the sixty-second game stays only if at least one configured
                    // expiry, stored as strings in the settings JSON array, is at least its
                    // minimum. E.g. "30","60","120" with minimum 90 counts one and keeps it, while
                    // minimum 180 counts none and skips it. With no minimum every expiry counts.
                    if (mCurrentGameLogic is App60SecondGame)
                    {

                        int? minExpiryTime = null; 


                        minExpiryTime = data.minSixtySecondsExpiry;

                        AppPlatformSettings settings = Game.Model.Connection.Settings;
                        LitJson.JsonData ls = settings.sixtySecondsExpiryTime;
                        int length = ls.Count;
                        int countedItems = 0; 
                         for (int i = 0; i < length; ++i)
                         {
                             string element = (string)ls[i];
                            if (!minExpiryTime.HasValue || int.Parse(element) >= minExpiryTime)
                            {
                                countedItems++;
                            }
                         }
                        if (countedItems == 0)
                        {
                            continue;
                        }
                    }
                    

                    // FavoriteOnly keeps only assets the game logic marks as favorite, looked up
                    // by the id cast to int.
                    if (!FavoriteOnly)
                    {
                        yield return data;
                    }
                    else if (mCurrentGameLogic.FavoriteAssets.GetFavorite((int)data.id.Value))
                    {
                        yield return data;
                    }
                }
                mNeedToGetTreadableAssets = false;
            }
        }

        private void SelectedGameChanged(object position, GameLogicBase logic)
        {
        }

        /// <summary>
        /// With no selected game, RefreshCombo returns early, so the list keeps its previous rows.
        /// </summary>
        public void RefreshAssets()
        {
            mCurrentGameLogic =Game.Model.GameSelectionModel.SelectedGames.FirstOrDefault();
            mNeedToGetTreadableAssets = true;
            SetAssets(GetTreadableAssets());
        }

        private void assetListSelected(object sender, GameItemSelectedEventArgs args)
        {
            GameLogger.DebugLog("asset selected");
            SelectAsset(args.Item);
        }

        /// <summary>
        /// The cast throws for rows that are not GUIAssetListItem; the empty reason string marks
        /// the selection as tradable for GUIContainerDesk.
        /// </summary>
        private AssetSelectionModelItemData AssetSelectionFromComponent(GUIComponent comp)
        {
                GUIAssetListItem item = (GUIAssetListItem)comp;

            AppPlatformAssetData asset = item.AssetData;
            return new AssetSelectionModelItemData(0, asset, item.IsFavorite(), string.Empty);
        }

        private void selected(object sender, GameItemSelectedEventArgs args)
        {
            UpdateList();
        }

    
        private void SetAssets(IEnumerable<AppPlatformAssetData> assets)
        {
            mAssets = assets;
            RefreshCombo();
        }

        protected override void Update()
        {
            base.Update();
        }

        private void ValidateSelection()
        {
        }

        /// <summary>
        /// Moves the highlight to the given row, where null clears it, and raises AssetSelected. An
        /// empty selection gets reason "CategoryEmpty" when the query yields at least one asset,
        /// meaning all rows were filtered out, and "NoTrading" when it yields none. These are the
        /// strings GUIContainerDesk maps to captions.
        /// </summary>
        private void SelectAsset(GUIComponent selected)
        {
            if (mLastSelectedAsset != null)
            {
                if (selected == null || mLastSelectedAsset != selected)
                {
                    ((GUIAssetListItem)mLastSelectedAsset).SetBackground(false);
                }
            }

            if(selected != null)
            {
                ((GUIAssetListItem)selected).SetBackground(true);
            }
            mLastSelectedAsset = selected;
            string emptyReason = "NoTrading";
            if (mAssets != null && mAssets.FirstOrDefault() != null && mLastSelectedAsset == null)
            {
                emptyReason = "CategoryEmpty";
            }

            AssetSelectionModelItemData asset;
            if (selected != null)
            {
                asset = AssetSelectionFromComponent(selected);
                
                
            }
            else
            {
                asset = new AssetSelectionModelItemData(
                    null,
                    null,
                    false,
                    emptyReason
                    );
            }

            if (AssetSelected != null)
            {
                AssetSelected(asset);
            }
        }

        /// <summary>
        /// The filter must be reapplied before AutomaticSelectAsset, which reads each row's filter
        /// state to find a visible row.
        /// </summary>
        public void UpdateList()
        {
            if (mAssets == null)
            {
                mAssets = new AppPlatformAssetData[0];
            }
            AssetList.ScrollAmount = 0;
            IEnumerable<AppPlatformAssetData> assets = mAssets;
            AssetList.SetItems(ListItemCreator.PopulateListWithAssetItems(Game, mCurrentGameLogic,assets), true);
            DoFilter();
            AutomaticSelectAsset();
            ValidateSelection();
        }

        /// <summary>
        /// Selects nothing for an empty list. It keeps the previous asset if a row with the same
        /// asset id is present and not filtered out. Otherwise it takes the first unfiltered row,
        /// or nothing when every row is filtered.
        /// </summary>
        private void AutomaticSelectAsset()
        {
            if (AssetList.Count == 0)
            {
                SelectAsset(null);
            }else if (mLastSelectedAsset != null && AssetListGuiById(((GUIAssetListItem)mLastSelectedAsset).AssetData.id.Value)!=null && !(AssetListGuiById(((GUIAssetListItem)mLastSelectedAsset).AssetData.id.Value).FilterData))
            {
                SelectAsset(AssetListGuiById(((GUIAssetListItem)mLastSelectedAsset).AssetData.id.Value));
            }
            else
            {
                GUIComponent foundAsset = null;
                foreach (GUIComponent listItem in AssetList)
                {
                    if (!listItem.FilterData)
                    {
                        foundAsset = listItem;
                        break;
                    }
                }
                SelectAsset(foundAsset);
            }
        }

        /// <summary>
        /// Only asset rows are searched, and an asset without an id never matches; returns null
        /// when none matches.
        /// </summary>
        private GUIComponent AssetListGuiById(long id)
        {
            return AssetList.Where(gui => gui is GUIAssetListItem).FirstOrDefault(
                gui =>
                    ((GUIAssetListItem) gui).AssetData.id == id
                );
        }

        private string GetMetaString(GUIComponent comp)
        {
            string result = string.Empty;
            if (comp != null && comp.Tag != null)
            {
                result = comp.Tag.ToString();
            }
            return result;
        }

        /// <summary>
        /// Falls back to index 0 when no item's tag matches, e.g. when the remembered type no
        /// longer occurs among the assets.
        /// </summary>
        private void SetComboItem(string data)
        {
            

            int index = 0;
            int i = 0;
            foreach (GUIComponent item in Combobox.Items)
            {
                if (GetMetaString(item) == data)
                {
                    index = i;
                    break;
                }
                ++i;
            }

            Combobox.SelectedIndex = index;
        }

        private void OnLanguageChanged()
        {
            RefreshCombo();
            if (!InheritedVisible)
            {
                Game.Model.AssetSelectionModel.SelectForCurrentPosition(null);
            }
            UpdateList();
        }
        /// <summary>
        /// A repeated key adds nothing to mTypes, and if two keys translate to the same text the
        /// later key wins in mReverseTypes.
        /// </summary>
        private void AddType(string key)
        {
            key = key.ToLower();
            string trans = Game.ResourceManager.InternalGetStringResource(key).ToLower();

            mTypes.Add(key);
            mReverseTypes[trans] = key;
        }

        /// <summary>
        /// Saves the selected item's tag and rebuilds the types from the two fixed categories and
        /// each asset's type. It then resets an out-of-range index to 0, restores the saved choice
        /// by tag and repopulates the list. While this panel is hidden, it also clears the current
        /// position's selection through the model.
        /// </summary>
        private void RefreshCombo()
        {
            if (mCurrentGameLogic == null)
            {
                return;
            }

            string data = GetMetaString(Combobox.SelectedItem);

            mTypes.Clear();
            mReverseTypes.Clear();

            AddType("tradeAllAssetsCategory");
            AddType("MainScreenMyAssets");
            if (mAssets != null)
            {
                foreach (AppPlatformAssetData asset in mAssets)
                {
                    if (asset.type != null)
                    {
                        AddType(asset.type);
                    }
                }
            }

            Combobox.Items.SetItems(ListItemCreator.FromStrings(Game,mTypes), true); 

            if (Combobox.SelectedIndex == -1 && Combobox.Items.Count > 0)
            {
                Combobox.SelectedIndex = 0;
            }
            if (Combobox.SelectedIndex >= Combobox.Items.Count)
            {
                Combobox.SelectedIndex = 0;
            }

            SetComboItem(data);
            UpdateList();
            if (!InheritedVisible)
            {
                Game.Model.AssetSelectionModel.SelectForCurrentPosition(null);
            }
        }


        #endregion

		#region IMVCItem implementation
		public override void RefreshData()
		{
			base.RefreshData();
		}
		#endregion

        public override void OnLayout(Rect newPosition)
        {
            base.OnLayout(newPosition);

        }
        public class OnAssetSelectEventArgs : EventArgs
        {
            public OnAssetSelectEventArgs(string str)
            {
                this.Str = str;
            }

            public string Str { get; set; }
        }
    }
}
