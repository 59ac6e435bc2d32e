/*
 * Shows a rollover offer panel in one of three states: a loading spinner, a single resource-text
 * message, or the full view of caption, two-cell data grid and option combobox.
 * EnterProccessingMode and FillFromMessage hide the data widgets and call PopBack on the combo
 * dropdown. FillFromRolloverData looks up the game logic for a position, fills the grid with
 * formatted investment and payout amounts, loads the combo with binary options and then calls
 * ClearMessage to reveal them. SetFontInfo should run before FillFromRolloverData, because the
 * stored combo font is passed to the list items created there.
 */
using System.Linq;

namespace AssemblyCSharp
{
    public class GUIGridComboLayout : GUIBackgroundLayoutPanel
    {
        private GUILabel mCaption;
        private GUIHorizontalGrid mInfo;
        private GameLogicBase mCurrentGame;
        private GUILabel mMessage;
        private GUILoadingAnimation mLoadingAnimation;
        public GUIGridComboLayout(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Layout_Rollover, null)
        {
            DefaultMatcher = new GameProportionalStrechLayoutMatcher();
            AddChild(mCaption = new GUILabel(app, AppLayoutNames.Unity_Label_Message, string.Empty, app.Resources.GridComboLayoutCaptionFont));
            AddChild(mInfo = new GUIHorizontalGrid(app, AppLayoutNames.Unity_Grid_Data, false));
            AddChild(Combo = new GUICombobox(app, AppLayoutNames.Unity_Combo_Options, AppLayoutNames.Unity_Layout_Dropdown_Rollover));
            Combo.InnerItem.DropDownDrawable = app.Resources.SpriteSheetCommon.Unity_Button_Dropdown.Name;
            Combo.InnerItem.RemoveCaption(AppLayoutNames.Unity_Layout_Combo_NoCaption);
            AddChild(mMessage = new GUILabel(app, AppLayoutNames.Unity_Label_Message, string.Empty, app.Resources.GridComboLayoutFont));
            mMessage.WordWrap = true;
            AddChild(mLoadingAnimation = new GUILoadingAnimation(Game, AppLayoutNames.Unity_Image_ProgressBar, Game.Resources.SpriteSheetCommon.Unity_Loader_Round.Name));
            mCaption.SetResourceText("rolloverConfirmationPopupExpiry");
            // Two active cells match the two entries FillFromRolloverData supplies, so the
            // remaining grid items stay hidden.
            mInfo.ActiveCells = 2;
        }

        public GUICombobox Combo { get; private set; }

        public void SetFontInfo(GameFontInfo captionFont, GameFontInfo comboFont)
        {
            mCaption.SetFontInfo(captionFont);
            mComboFont = comboFont;
            Combo.InnerItem.Selected.SetFontInfo(comboFont);
        }

        /// <summary>
        /// Stored only so FillFromRolloverData can hand it to each combo list item; until
        /// SetFontInfo runs it holds its default value.
        /// </summary>
        GameFontInfo mComboFont;

        public void EnterProccessingMode()
        {
            mMessage.Visible = false;
            mCaption.Visible = false;
            Combo.Visible = false;
            Combo.DropDownItem.PopBack();
            mInfo.Visible = false;
            mLoadingAnimation.Visible = true;
        }

        public void FillFromMessage(string term)
        {
            mMessage.SetResourceText(term);
            mMessage.Visible = true;
            mCaption.Visible = false;
            Combo.Visible = false;
            Combo.DropDownItem.PopBack();
            mInfo.Visible = false;
            mLoadingAnimation.Visible = false;
        }

        /// <summary>
        /// Inverse of FillFromMessage: it reveals caption, combo and grid and hides the message and
        /// spinner. It is called only at the end of FillFromRolloverData, after the grid and combo
        /// are filled.
        /// </summary>
        private void ClearMessage()
        {
            mMessage.Visible = false;
            mCaption.Visible = true;
            Combo.Visible = true;
            mInfo.Visible = true;
            mLoadingAnimation.Visible = false;
        }

        public void FillFromRolloverData(AppPlatformPositionBase position)
        {
            mCurrentGame = Game.Model.GetGameLogic(position.GameId);
            IRollover rollover = mCurrentGame as IRollover;
            // Returns without touching any widget when the game is unknown or has no rollover
            // support, so whatever was shown before, such as the spinner, stays on screen.
            if (mCurrentGame == null || rollover == null)
            {
                return;
            }

            string format = Game.Config.GetOptionFormat(mCurrentGame.GameName);

            decimal? investement = rollover.GetRolloverAmount(position);
            decimal? payout = rollover.GetRolloverPayout(position);

            // Both amounts must be present; if either is null nothing is filled and the view keeps
            // its previous state.
            if (!investement.HasValue || !payout.HasValue)
            {
                return;
            }

            mInfo.ClearData();
            mInfo.FillData(new AppPresentableData[]
            {
                new AppPresentableData("rolloverConfirmationPopupInvestment", Game.Model.FormatCurrency(investement.Value)),
                new AppPresentableData("rolloverConfirmationPopupPayout", Game.Model.FormatCurrency(payout.Value))
            });
            // The cast requires every available option to be an AppPlatformBinaryOption, and the
            // game's option format is passed for both format arguments.
            Combo.Items.SetItems(ListItemCreator.FromBinaryOptions(Game, rollover.GetAvailableOptions(position).Cast<AppPlatformBinaryOption>(), format, format, mComboFont), false);
            Combo.Items.PopBack();
            Combo.RequestLayout();
            ClearMessage();
        }
    }
}
