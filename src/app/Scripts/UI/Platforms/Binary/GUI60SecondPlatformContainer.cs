/*
 * Runs the sixty-second binary trading screen, which combines a top view for expiry and amount, a
 * graph view, a side panel with call and put buttons, and a hidden timer. The top view pushes the
 * chosen amount and expiry in through SetPrice and SetExpiry. The base class's option selection
 * stores the current rule in mRule. A call or put press combines that rule, the asset in slot 0,
 * the price and the expiry into one position request for the game logic. Selecting an asset
 * reloads the rules for it and then restores the expiry the user had chosen, or falls back to the
 * first one.
 */
using System.Linq;

namespace AssemblyCSharp
{
    public class GUI60SecondPlatformContainer : GUISplitPlatformContainer
    {
        private App60SecondGame m60SecGame;
        private AppPlatfrom60SecRule mRule;
        private GUITimerLayout mTimer;
        /// <summary>
        /// -1 means no amount has been chosen yet; CallPress and PutPress do nothing while the
        /// price is negative.
        /// </summary>
        private decimal mPrice = new decimal(-1);
        /// <summary>
        /// -1 means no expiry; RefreshSideContainer then shows the side panel with no rule.
        /// </summary>
        private int mExpiry = -1;

        public GUI60SecondPlatformContainer(PrivotiaApplicationBase app, string name, App60SecondGame sixtySecGame)
            : base(app, name, AppLayoutNames.Unity_Container_Binary, 1)
        {
            m60SecGame = sixtySecGame;
            // The side panel comes from a virtual factory, so a subclass can supply a different
            // panel and still receive the call and put events wired below.
            AddChild(mSideContainer = CreateSideContainer(app));
            AddChild(mTimer = new GUITimerLayout(app, AppLayoutNames.Unity_Binary_Label_Time_Remaining));
            mTimer.Visible = false;
            // mTopView is assigned only in CreateTopView, so that override must already have run
            // when this body runs, or this call fails on null.
            mTopView.SetGameLogic(m60SecGame);
            mSideContainer.OnCallPress += CallPress;
            mSideContainer.OnPutPress += PutPress;
        }

        protected GUIBinarySideContainerBase mSideContainer { get; private set; }
        protected GUI60SecondsTopView mTopView { get; private set; }

        private bool mConfirmHooked = true;

        public void SetExpiry(int expiry)
        {
            mExpiry = expiry;
            RefreshSideContainer();
        }

        protected virtual GUIBinarySideContainerBase CreateSideContainer(PrivotiaApplicationBase app)
        {
            return new GUIBinaryPlatformSideContainer(app, null);
        }

        public override string PlatfromName
        {
            get { return "sixtySeconds"; }
        }

        private void CallPress(object sender, System.EventArgs args)
        {
            // Each guard returns silently, so a press with no rule, no amount or no asset in slot
            // 0 sends nothing.
            if (mRule == null) { return; }
            if (mPrice < 0m) { return; }
            AppPlatformAssetData asset = GetAsset(0);
            if (asset == null) { return; }
            // The expiry travels as the only element of AdditionalData; PutPress builds the same
            // request with the Put direction.
            AppTakePositionData data = new AppTakePositionData(m60SecGame.GameName, mRule, asset, mPrice, GamePositionDirection.Call) { AdditionalData = new object[] { mExpiry } };
            m60SecGame.StartTakePositionLogic(data);
        }

        private void PutPress(object sender, System.EventArgs args)
        {
            if (mRule == null) { return; }
            if (mPrice < 0m) { return; }
            AppPlatformAssetData asset = GetAsset(0);
            if (asset == null) { return; }
            AppTakePositionData data = new AppTakePositionData(m60SecGame.GameName, mRule, asset, mPrice, GamePositionDirection.Put) { AdditionalData = new object[] { mExpiry } };
            m60SecGame.StartTakePositionLogic(data);
        }

        public void SetPrice(decimal price)
        {
            // The side panel is updated before the stored value changes; a negative price leaves
            // the buttons without effect.
            mSideContainer.SelectPrice(price);
            mPrice = price;
        }



        protected override GUIAbstractPlatformTopView CreateTopView()
        {
            mTopView = new GUI60SecondsTopView(Game, this);
            mTopView.OverrideMatcher =
            new AppDeskMatcher(
                    new GameCustomAnchorMatcher(new UnityEngine.Vector2(0f, 0f)),
                    new GameCustomAnchorMatcher(new UnityEngine.Vector2(0f, 0f)),
                    new GameCustomAnchorMatcher(new UnityEngine.Vector2(1.0f, 1.0f)),
                    new GameCustomAnchorMatcher(new UnityEngine.Vector2(1.0f, 1.0f)));
            return mTopView;
        }
        protected override GUIAbstractPlatformGraphView CreateGraphView()
        {
            GUIAbstractPlatformGraphView graph = new GUIBinaryPlatformGraphView(Game);
            graph.OverrideMatcher =
                  new AppDeskMatcher(
                          new GameCustomAnchorMatcher(new UnityEngine.Vector2(0f, 0f)),
                          new GameCustomAnchorMatcher(new UnityEngine.Vector2(0f, 0f)),
                          new GameCustomAnchorMatcher(new UnityEngine.Vector2(1.0f, 1.0f)),
                          new GameCustomAnchorMatcher(new UnityEngine.Vector2(1.0f, 1.0f)));
            return graph;
        }

        protected override void OnAssetSelected(int index, AppPlatformAssetData asset)
        {
            // The expiry label is read before SelectOption clears the rule and RefreshRules
            // reloads it, so the user's choice survives a change of asset.
            string selected = mTopView.GetSelected();
            SelectOption(0, null);
            RefreshRules();
            if (selected == null)
            {
                mTopView.SelectFirst();
            }
            else
            {
                mTopView.SelectItem(selected);
            }
        }

        public void RefreshRules()
        {
            AppPlatformAssetData asset = GetAsset(0);
            // An asset with no id leaves the current rule in place.
            if (asset == null) { return; }
            if (asset.id.HasValue)
            {
                // Each available option is cast directly, so the filter must return only
                // AppPlatfrom60SecRule objects; FirstOrDefault gives null when the asset has none,
                // and that null then reaches both the top view and the option selection.
                var available = from rule in m60SecGame.OptionFilter.AssetAvailableOptions((int)asset.id.Value)
                                select (AppPlatfrom60SecRule)rule;
                var first = available.FirstOrDefault();
                mTopView.SetRule(first);
                SelectOption(0, first);
            }
        }

        protected override void OnStreamingAssetChanged(int index)
        {
            AppPlatformAssetData asset = GetAsset(index);
            AppGraphDataRequest request = GetGraphDataRequest(index);
            // Without a graph request the method returns before touching the side panel.
            if (request == null) { return; }
            // When the asset leaves them unset, 5 tail digits and 0 pip digits are used.
            int digits = 5;
            int pipDigits = 0;
            if (asset != null)
            {
                if (asset.tailDigits.HasValue)
                {
                    digits = asset.tailDigits.Value;
                }
                if (asset.pipTailDigits.HasValue)
                {
                    pipDigits = asset.pipTailDigits.Value;
                }
            }
            GameStreamingAsset streaming = GetStreamingAsset(index);
            mSideContainer.SetAsset(asset, streaming, digits, pipDigits);
            GraphView.SetAsset(request);
        }

        protected override void Update()
        {
            base.Update();
        }

        public override void RefreshData()
        {
            base.RefreshData();
        }

        protected override void OnExit()
        {
            base.OnExit();
            // Clearing the rule stops a later press from trading on the screen that was just left.
            mRule = null;
            GraphView.SetAsset(null);
        }

        protected override void OnEnter()
        {
            mTopView.SelectFirst();
        }
        private void RefreshSideContainer()
        {
            // A negative expiry shows no rule even when one is stored; expiry 60 with a rule sends
            // that rule together with an array holding 60.
            if (mExpiry < 0)
            {
                mSideContainer.SelectOption(null,new object[]{mExpiry});
            }
            else
            {
                mSideContainer.SelectOption(mRule, new object[] { mExpiry });
            }
        }

        protected override void OnOptionSelected(int index, AppPlatformOptionBase option)
        {
            mTimer.Visible = false;
            // A null option casts to a null rule, which makes the press handlers return early.
            mRule = (AppPlatfrom60SecRule)option;
            RefreshSideContainer();
        }

        protected override void OnAssetChanged(int index)
        {
        }

        public override void SelectNone()
        {
            base.SelectNone();
            // Does the same clearing as OnExit, for the case where nothing is selected.
            mRule = null;
            GraphView.SetAsset(null);
        }
    }
}
