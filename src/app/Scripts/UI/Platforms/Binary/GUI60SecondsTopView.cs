/*
 * Builds the top strip of the sixty-second screen, holding an amount input and an expiry
 * multi-select. Expiry choices are parsed to integers and amount edits are forwarded to the owning
 * container. SetRule rebuilds the money-change policy for the current rule and carries the entered
 * amount over. SetRule is re-run on login, logout and game data refresh. Each frame, once the rule
 * is within one second of its end time, the strip asks the container to reload rules.
 */
using System;

namespace AssemblyCSharp
{
    public class GUI60SecondsTopView : GUIAbstractPlatformTopView
    {
        public GUI60SecondsTopView(PrivotiaApplicationBase app, GUI60SecondPlatformContainer sixtySec)
            : base(app, AppLayoutNames.Unity_Binary_Container_Top, AppLayoutNames.Unity_60sec_Container_Top, app.Resources.SpriteSheetCommon.Unity_Black_bg.Name)
        {
            DefaultMatcher = new GameRelativeDistanceMatcher(app.ResourceManager);
            mContainer = sixtySec;
            AddChild(mCurrency = new GUICurrencyInput_Policy(AppLayoutNames.Unity_Layout_Currency_Input, app));
            mCurrency.Alignment = UnityEngine.TextAnchor.MiddleCenter;
            mCurrency.SetFontInfo(app.Resources.PlatformBinaryTopViewFont);
            mCurrency.ToogleFieldAsLabel(true);
            mExpiry = new GUIExpiryMultiSelect(app, AppLayoutNames.Unity_60sec_Multiselect_Expiry);
            mExpiry.TimeMultiSelect.OnItemSelected += TimeSelected;
            mCurrency.ValueChanged += CurrencyValueChange;
            AddChild(mExpiry);
            // Re-applying the stored rule rebuilds the money policy after the connection's login
            // state changes.
            Game.Model.Connection.OnLoggedIn += (sender, e) => { SetRule(mRule); };
            Game.Model.Connection.OnLoggedOut += (sender, e) => { SetRule(mRule); };
        }

        private void CurrencyValueChange(object sender, EventArgs e)
        {
            mContainer.SetPrice(mCurrency.Value);
        }

        private void TimeSelected(object sender, MultiSelectItemSelectedEventArgs e)
        {
            try
            {
                // Item ids must be integer strings; a non-numeric or out-of-range id lands in the
                // catch, which sets expiry to -1 and clears the selection so no trade uses it.
                int expiry = int.Parse(e.Id);
                mContainer.SetExpiry(expiry);
            }
            catch (Exception exception)
            {
                GameLogger.ErrorLog("exception at 60 sec time selection " + exception.ToString());
                mContainer.SetExpiry(-1);
                mExpiry.TimeMultiSelect.SelectedItem = null;
            }

        }
        /// <summary>
        /// Must be called before SetRule can build a policy, since SetRule skips while mGameLogic
        /// is null; the amount input gets the link's Proxy once, while SetRule later replaces only
        /// LinkedObject.
        /// </summary>
        public void SetGameLogic(App60SecondGame game)
        {
            mGameLogic = game;
            mGameLogic.GameDataRefresh += dataRefresh;
            mCurrency.Policy = mPolicy.Proxy;
        }

        private void dataRefresh(object sender, EventArgs e)
        {
            GameLogger.DebugLog("dataRefresh", mRule);
            SetRule(mRule);
        }

        private GUICurrencyInput_Policy mCurrency;
        private GameObjectLink<IGameMoneyChangePolicy> mPolicy = new GameObjectLink<IGameMoneyChangePolicy>();
        private GUIExpiryMultiSelect mExpiry;
        private AppPlatfrom60SecRule mRule;
        private App60SecondGame mGameLogic;
        private GUI60SecondPlatformContainer mContainer;
        private void UpdateExpiry()
        {
            mExpiry.RefreshData();
        }

        protected override void Update()
        {
            base.Update();
            if (mRule != null)
            {
                // The rule must carry an endTime; with an end of 12:00:00, every frame after
                // 11:59:59 calls RefreshRules until a newer rule replaces this one.
                if (Game.Model.Time.UtcNow > mRule.endTime.Value - TimeSpan.FromSeconds(1d))
                {
                    mContainer.RefreshRules();
                }
            }     
        }

        public string GetSelected()
        {
            return mExpiry.TimeMultiSelect.SelectedItem;
        }

        public void SelectItem(string item)
        {
            mExpiry.TimeMultiSelect.SelectAndInvoke(item);
        }

        public void SelectFirst()
        {
            mExpiry.TimeMultiSelect.SelectAndInvoke(0);
        }

        public override void RefreshData()
        {
            base.RefreshData();
            UpdateExpiry();
        }

        private void loggedIn(object sender, PlatformLoggedInEventArgs e)
        {
            SetRule(mRule);
        }

        public void SetRule(AppPlatfrom60SecRule rule)
        {
            mRule = rule;
            UpdateExpiry();
            // A null rule updates the expiry list but keeps the previous policy.
            if (mPolicy != null && mRule != null && mGameLogic != null)
            {
                // The value held by the old policy, or 0 when there is none, seeds the new policy,
                // so the entered amount carries across a rule change.
                decimal current = 0;
                if (mPolicy.LinkedObject != null)
                {
                    current = mPolicy.LinkedObject.GetValue();
                }
                GameLogger.DebugLog("rule",mRule);
                mPolicy.LinkedObject = new SixtySecMoneyPolicy(Game.Model, mRule, mGameLogic, current);
            }
        }

    }
}
