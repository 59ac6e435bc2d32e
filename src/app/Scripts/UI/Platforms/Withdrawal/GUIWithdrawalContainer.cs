/*
 * Handles withdrawal requests with a numeric amount field and an apply button that is swapped for
 * a loading animation while a request is pending. A click parses the amount and builds a request
 * with the configured payment method. That request goes to MyAccountModel with withdrawlEnd as its
 * callback. The callback acts only on the latest request: it restores the button and shows a
 * notification. After Initialize, the field is cleared on login and logout.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
    public class GUIWithdrawalContainer : GUICaptionPanel, IMVCItem
    {
        public GUIWithdrawalContainer(PrivotiaApplicationBase app)
            : base(app, AppLayoutNames.Unity_Myaccount_Layout, AppLayoutNames.Unity_Withdrawl_Container, "withdrawalRequest")
        {
            AddChild(mAmount = new GUIAlignedField(app, AppLayoutNames.Unity_Inner_Withdrawl, "MyAccountWithdrawalRequest"));
            mAmount.InnerComponent.Numeric = true;
            mAmount.InnerComponent.SetCaretColor(Color.black);
            mAmount.mLabel.SetFontInfo(app.Resources.WithdrawalRequestLabelFont);
            mAmount.InnerComponent.SetFontInfo(app.Resources.WithdrawalRequestInputFont);
            // The animation and the button share one layout slot, and only one is shown at a time.
            AddChild(mAnimation = new GUILoadingAnimation(app, AppLayoutNames.Unity_Button_Withdrawal, app.Resources.SpriteSheetCommon.Unity_Loading_Round_small.Name));
            AddChild(mWithdrawl = new GUIButton(app, AppLayoutNames.Unity_Button_Withdrawal, app.Resources.SpriteSheetCommon.Unity_Btm_BTN_Deposit.Name));
            mAnimation.Visible = false;
            mWithdrawl.SetTextResources(app.Resources.WithdrawalContainerFont, UnityEngine.TextAnchor.MiddleCenter, "apply");
            mWithdrawl.HorizontalStretch = true;
            mWithdrawl.OnClick += withdrawlClick;
            mWithdrawl.SetFontInfo(app.Resources.WithdrawalRequestButtonFont);
        }

        private GUIAlignedField mAmount;
        private GUIButton mWithdrawl;
        private GUILoadingAnimation mAnimation;
        private AppWithdrawalRequestData mRequest;

        /// <summary>
        /// Clears component
        /// </summary>
        public void Clear()
        {
            mAmount.InnerComponent.Text = string.Empty;
        }

        public void Initialize()
        {
            Game.Model.Connection.OnLoggedOut += OnLoggedOut;
            Game.Model.Connection.OnLoggedIn += OnLoggedIn;
        }

        void OnLoggedOut(object sender, EventArgs e)
        {
            Clear();
        }

        void OnLoggedIn(object sender, PlatformLoggedInEventArgs e)
        {
            Clear();
        }

        void withdrawlEnd(AppWithdrawalRequestData request)
        {
            // The check compares references, so callbacks for a request that is no longer current
            // are dropped.
            if (mRequest != request) { return; }
            mWithdrawl.Visible = true;
            mAnimation.Visible = false;

            string message = request.Message;
            if (message == null) { message = string.Empty; }
            if (request.HasError)
            {
                try
                {
                    // The first "amount" field error is used as the message; a missing key, an
                    // empty list or a non-string value is caught and the general message is shown
                    // instead.
                    string err = (string)request.FieldErrors["amount"][0];
                    Game.Model.ShowNotification("error", err);
                }
                catch (Exception e)
                {
                    GameLogger.ErrorLog(e.ToString());
                    Game.Model.ShowNotification("error", message);
                }
               
            }
            else
            {
                Game.Model.ShowNotification("ok", message);
            }
            // Clearing mRequest also makes any repeated callback for this request return early.
            mRequest = null;
        }


        void withdrawlClick()
        {
            decimal amount;
            // Text that does not parse, including empty text, does nothing and shows no
            // notification.
            if (!decimal.TryParse(mAmount.InnerComponent.Text, out amount))
            {
                return;
            }
            mWithdrawl.Visible = false;
            mAnimation.Visible = true;
            mRequest = new AppWithdrawalRequestData(amount, Game.Config.WithdrawlPaymentMethod);
            Game.Model.MyAccountModel.WithdrawlRequest(mRequest, withdrawlEnd);
        }
    }
}
