/*
 * Side panel of the binary trading screen, showing the live asset rate, the call and put buttons,
 * and the payout for the chosen option and amount. The constructor builds every child once and
 * asks the subclass for the two buttons. SelectOption and SelectPrice store their input and both
 * lead into UpdateOption, which recomputes the payout texts from the game logic of the option.
 * SetAsset moves the rate subscription from one streaming asset to the next. The per-frame Update
 * swaps the buttons and payout for the next-option view while the logic reports no-position time.
 */
using System;

using UnityEngine;

namespace AssemblyCSharp {
    public abstract class GUIBinarySideContainerBase : GUIBackgroundLayoutPanel {
        private GUIRateLabel mCurrency; 

        private GameStreamingAsset mAsset;

        public GUIPayoutContainerBinary mPayout { get; private set; }

        protected GUIPositionButton mCall { get; private set; }

        protected GUIPositionButton mPut { get; private set; }

        public GUINextOptionContainer NextOption { get; private set; }

        private AppPlatformOptionBase mCurrentOption;

        private GameLogicBase mLogic;

        private object[] mAdditionalData;

        public event EventHandler OnCallPress;

        public event EventHandler OnPutPress;

        /// <summary>
        /// Starts at -1, so UpdateOption shows nothing until SelectPrice supplies a price of zero
        /// or more.
        /// </summary>
        private decimal mCurrentPrice = new decimal(-1);

        protected abstract GUIPositionButton CreateCallButton(PrivotiaApplicationBase app);

        protected abstract GUIPositionButton CreatePutButton(PrivotiaApplicationBase app);

        /// <summary>
        /// The two abstract factories are called here, before any subclass constructor body has
        /// run, so overrides must not depend on fields that the subclass assigns in its own
        /// constructor body.
        /// </summary>
        protected GUIBinarySideContainerBase(PrivotiaApplicationBase app, string layout, GUIContainerPlatformBinary parent) :
            base(app, AppLayoutNames.Unity_Binary_Container_Take_Position, layout, (string)null) {
            this.mCall = this.CreateCallButton(app);
            this.AddChild(mCall);
            this.mCall.OnClick += CallPress;

            this.mPut = CreatePutButton(app);
            this.mPut.OnClick += PutPress;
            this.AddChild(mPut);

            GameFontInfo f = app.Resources.CurrencyBigFont;
            this.mCurrency = new GUIRateLabel(app, AppLayoutNames.Unity_Binary_Label_Rate, "0.000", f, app.Resources.CurrencySmallFont.Size);
            this.mCurrency.NinePatchStretch = true;
            this.mCurrency.CurrencyBackgroundDrawableUp = app.Resources.SpriteSheetCommon.Unity_Label_Rate_Up.Name;
            this.mCurrency.CurrencyBackgroundDrawableDown = app.Resources.SpriteSheetCommon.Unity_Label_Rate_Down.Name;
            this.mCurrency.CurrencyBackgroundDrawableGrey = app.Resources.SpriteSheetCommon.Unity_Label_Rate_Grey.Name;
            this.mCurrency.Alignment = TextAnchor.MiddleCenter;
            this.AddChild(this.mCurrency);
            this.AddChild(mPayout = new GUIPayoutContainerBinary(app));
            this.AddChild(this.NextOption = new GUINextOptionContainer(app, parent));
            // Hidden at start. Update shows it only while the logic reports no-position time, and
            // uses its visibility to tell which mode the panel is in.
            this.NextOption.Visible = false;
        }

        /// <summary>
        /// A logged-out user is sent into the login flow instead of OnCallPress being raised, so
        /// subscribers are not notified while logged out.
        /// </summary>
        public void CallPress() {
            if (!Game.Model.Connection.IsLoggedIn) {
                Game.Model.UserModel.StartLoginFlow();
                return;
            }
            if (OnCallPress != null) {
                OnCallPress(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Same login gate as CallPress, raising OnPutPress instead.
        /// </summary>
        public void PutPress() {
            if (!Game.Model.Connection.IsLoggedIn) {
                Game.Model.UserModel.StartLoginFlow();
                return;
            }
            if (OnPutPress != null) {
                OnPutPress(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shown when a price is set but there is no option or no game logic to price it with.
        /// </summary>
        private void Clear() {
            this.mPayout.Percent.Text = "N/A";
            this.mPayout.Payout.Text = "N/A";
        }

        /// <summary>
        /// Recomputes the payout texts. A negative price leaves the texts untouched, and a missing
        /// option or logic shows N/A.
        /// </summary>
        private void UpdateOption() {
            if (this.mCurrentPrice < new decimal(0)) {
                return;
            }

            if (this.mCurrentOption == null) {
                this.Clear();
                return;
            }
            if (this.mLogic == null) {
                this.Clear();
                return;
            }

            decimal profitPercntage = this.mLogic.GetProfit(this.mCurrentOption, this.mAdditionalData);
            decimal profit = this.mLogic.GetProfitForAmount(this.mCurrentOption, this.mCurrentPrice, this.mAdditionalData);
            // GetLoss is treated as a percentage, which the next line turns into what is left of
            // the price after that loss: for a price of 100 and a loss of 80, 100 - 100 * 80 / 100
            // = 20.
            decimal loss = this.mLogic.GetLoss(this.mCurrentOption, this.mAdditionalData);
            loss = this.mCurrentPrice - (this.mCurrentPrice * loss / 100);

            this.mPayout.Percent.Text = string.Format(Game.Config.PercentFormat, profitPercntage);
            // Shown as "profit / amount left on loss", both in the currency format of the model.
            this.mPayout.Payout.Text = Game.Model.FormatCurrency(profit) + " / " + Game.Model.FormatCurrency(loss);
        }

        public void SelectPrice(decimal price) {
            this.mCurrentPrice = price;
            this.UpdateOption();
        }

        /// <summary>
        /// The logic is looked up from the game id of the option, so changing the option also
        /// changes which rules price it. A null option drops the logic, and UpdateOption then shows
        /// N/A unless no price is set yet.
        /// </summary>
        public void SelectOption(AppPlatformOptionBase option, object[] additionalData) {
            this.mAdditionalData = additionalData;
            this.mCurrentOption = option;
            if (this.mCurrentOption == null) {
                this.mLogic = null;
            } else {
                this.mLogic = this.Game.Model.GetGameLogic(this.mCurrentOption.GameId);
            }
            this.UpdateOption();
        }

        /// <summary>
        /// Acts only when the visibility of NextOption disagrees with the current no-position
        /// state, so the buttons and payout are switched once per change rather than every frame.
        /// With no option or no logic, nothing changes.
        /// </summary>
        protected override void Update() {
            base.Update();

            if (this.mLogic != null && this.mCurrentOption != null) {
                if (this.mLogic.IsNoPositionTime(this.mCurrentOption, null)) {
                    if (!this.NextOption.Visible) {
                        // Buttons are disabled and faded to 0.3 alpha, and the payout is replaced
                        // by the next-option view.
                        this.mCall.All.Enabled = false;
                        this.mPut.All.Enabled = false;
                        this.mCall.Alpha = 0.3f;
                        this.mPut.Alpha = 0.3f;
                        this.NextOption.Visible = true;
                        this.mPayout.Visible = false;
                    }
                } else {
                    if (this.NextOption.Visible) {
                        this.mCall.All.Enabled = true;
                        this.mPut.All.Enabled = true;
                        this.mCall.Alpha = 1f;
                        this.mPut.Alpha = 1f;
                        this.NextOption.Visible = false;
                        this.mPayout.Visible = true;
                    }
                }
            }

        }

        /// <summary>
        /// Receives each rate change of the subscribed asset and passes it to the rate label.
        /// </summary>
        private void OnAssetUpdate(object sender, GameAssetData.AssetChangeEventArgs args) {
            this.mCurrency.SetCurrency(args.Rate);
        }

        /// <summary>
        /// Unsubscribes from the previous asset first so its updates no longer reach the label. It
        /// then seeds the label with the current rate, or with -1 when the asset has no rate yet,
        /// before subscribing to the new asset.
        /// </summary>
        public virtual void SetAsset(AppPlatformAssetData data, GameStreamingAsset asset, int tailDigits, int pipTailDigits) {
            GameLogger.DebugLog("asset", asset);
            if (this.mAsset != null) {
                this.mAsset.AssetUpdated -= OnAssetUpdate;
            }
            this.mAsset = asset;
            this.mCurrency.TailDigits = tailDigits;
            this.mCurrency.PipTailDigits = 3;
            decimal? r = asset.CurrentRate;
            if (r != null) {
                mCurrency.Clear(r.Value);
            } else {
                mCurrency.Clear(new decimal(-1));
            }
            if (this.mAsset != null) {
                this.mAsset.AssetUpdated += OnAssetUpdate;
            }
        }
    }
}
