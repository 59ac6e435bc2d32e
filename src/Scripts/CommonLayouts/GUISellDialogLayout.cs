/*
 * Drives a sell-position dialog through its states: a prompt with a price and a reload countdown,
 * a spinner while processing, or a single message. FillFromPayout shows the price from a price
 * response, or hides it and reports an invalid response. StartCounting runs the countdown for the
 * configured reload time, and when the inner countdown ends its event is forwarded as the
 * parameterless CountdownEnded.
 */
using System;

namespace AssemblyCSharp
{
    public class GUISellDialogLayout : GUILayoutPanel
    {
        private GUILabel mPrompt;
        private GUILabel mPrice;
        private GUILoadingAnimation mLoadingAnimation;
        private GUICountdown mCountDown;
        public GUISellDialogLayout(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Layout_Sell)
        {
            AddChild(mPrompt = new GUILabel(app, AppLayoutNames.Unity_Label_Desc, string.Empty, app.Resources.SellDialogLayoutFont));
            AddChild(mPrice = new GUILabel(app, AppLayoutNames.Unity_Label_Price, string.Empty, app.Resources.SellDialogLayoutPriceFont));
            AddChild(mLoadingAnimation = new GUILoadingAnimation(Game, AppLayoutNames.Unity_Image_ProgressBar, Game.Resources.SpriteSheetCommon.Unity_Loader_Round.Name));
            AddChild(mCountDown = new GUICountdown(AppLayoutNames.Unity_Label_Counter, app, app.Resources.SellDialogLayoutCountDownFont));
            mPrompt.SetResourceText("SellPositionText");
            mCountDown.CountdownEnded += ended;
            mPrice.WordWrap = true;
        }

        /// <summary>
        /// Raised from ended when the inner GUICountdown finishes, so callers get a plain Action
        /// instead of the countdown's sender/args event.
        /// </summary>
        public event Action CountdownEnded;

        void ended(object sender, EventArgs args)
        {
            if (CountdownEnded != null)
            {
                CountdownEnded();
            }
        }

        public void FillFromPayout(AppBinaryBMOGetPriceResponse payoutItem)
        {
            mLoadingAnimation.Visible = false;
            mPrice.Visible = true;
            // An invalid response is reported to the server and the price label is hidden, while
            // the prompt and any running countdown are left as they were.
            if (!payoutItem.IsValid())
            {
                GameLogger.ReportToServer("invalid response", payoutItem.ValidToString(), 2, true);
                mPrice.Visible = false;
                return;
            }

            GameLogger.DebugLog("price set");

            // payout.Value is read only after IsValid passes, and the value fills the
            // SellPositionPrice resource format.
            mPrice.SetResourceText("SellPositionPrice", new object[] { payoutItem.payout.Value });
        }

        public void StartCounting()
        {
            // SellReloadtime is read as milliseconds: this TimeSpan overload takes days, hours,
            // minutes, seconds and milliseconds, so 5000 gives a five-second countdown.
            mCountDown.StartCountDown(new TimeSpan(0, 0, 0, 0, Game.Config.SellReloadtime));
            mCountDown.Visible = true;
            mLoadingAnimation.Visible = false;
            mPrice.Visible = true;
            mPrompt.Visible = true;
        }

        public void StopCounting()
        {
            mCountDown.StopCountDown();
            mCountDown.Visible = false;
        }

        public void ShowMesasge(string term)
        {
            mPrompt.Visible = false;
            // The price label doubles as the message line, so it is shown with the term's text
            // while the prompt is hidden.
            mPrice.Visible = true;
            mPrice.SetResourceText(term);
            mLoadingAnimation.Visible = false;
            mCountDown.StopCountDown();
            mCountDown.Visible = false;
        }

        public void StartProcessing()
        {
            mPrompt.Visible = false;
            mPrice.Visible = false;
            mLoadingAnimation.Visible = true;
            mCountDown.StopCountDown();
            mCountDown.Visible = false;
        }
    }
}
