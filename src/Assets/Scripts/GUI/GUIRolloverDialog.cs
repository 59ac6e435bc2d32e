/*
 * Rollover confirmation dialog. It shows a position's data, its rate and a combo of rollover
 * options, and reports the user's choice through the OptionSelect, Approve and Cancel events.
 * EnterDataMode fills the panels only when the position's game implements IRollover and yields a
 * streaming asset. Message mode and processing mode hide the data panels and keep only the combo
 * visible. The dialog holds the streaming asset while it is open and ends it on Close, on
 * MessageAndClose, or when new data replaces it.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIRolloverDialog:GUICaptionDialog, IDataView<RolloverDialogData>, IOptionInput
	{
		public event Action<AppPlatformOptionBase>OptionSelect;
		public event Action Approve;
		public event Action Cancel;
		
		private GUIHorizontalGrid mGrid;
		private GUIRateLayout mRate;
		private GUIGridComboLayout mRolloverCombo;
        private GameLogicBase mCurrentGame;
        private IRollover mRollover;
		private RolloverDialogData mData;
		private GUIDialogButtonLayout mButtons;
		private GameStreamingAsset mAsset;
		
		public GUIRolloverDialog(PrivotiaApplicationBase app)
			:base(app, AppLayoutNames.Unity_Popup_Confirmation, "rollover")
		{
			// mRolloverCombo is assigned only in AddChildren, so this constructor body relies on
			// AddChildren having run already.
			Caption.CloseButton.OnClick += RaiseClose;
			
			mRolloverCombo.Combo.ItemSelected += optionSelected;
			mRolloverCombo.SetFontInfo(app.Resources.RollOverDialogComboCaptionFont, app.Resources.RollOverDialogComboFont);
			
			HasFill = true;
		}

		private void optionSelected (object sender, GameItemSelectedEventArgs e)
		{
			// A cleared selection is passed on as a null option so listeners can drop the previous
			// choice.
			if(e.Item == null)
			{
				if(OptionSelect != null)
				{
					OptionSelect(null);
				}
				return;
			}
			
			// Item tags must hold an AppPlatformOptionBase; any other type throws
			// InvalidCastException here.
			AppPlatformOptionBase item = (AppPlatformOptionBase)e.Item.Tag;
			
			if(OptionSelect != null)
			{
				OptionSelect(item);
			}			
		}
		
		private void RaiseClose()
		{
			if(Cancel != null)
			{
				Cancel();
			}
		}
		
		protected override void AddChildren ()
		{
			base.AddChildren ();
			
			ListPanel.AddChild(mGrid = new GUIHorizontalGrid(Game, string.Empty));
			ListPanel.AddChild(mRate = new GUIRateLayout(Game, string.Empty));
			ListPanel.AddChild(mRolloverCombo = new GUIGridComboLayout(Game, string.Empty));
			ListPanel.AddChild(mButtons = new GUIDialogButtonLayout(Game, string.Empty));
			mButtons.ApproveButton.SetTextResources(Game.Resources.RollOverDialogFont, TextAnchor.MiddleCenter, "approve");
			mButtons.CancelButton.SetTextResources(Game.Resources.RollOverDialogFont, TextAnchor.MiddleCenter, "cancel");
			mButtons.ApproveButton.OnClick += ApproveClick;
			mButtons.CancelButton.OnClick += CancelClick;
		}
		
		public override void SetFill ()
		{
			// The fill spans from the top of the grid to the bottom of the rate panel, leaving the
			// combo and the buttons outside it.
			FillStart = mGrid.Position.yMin;
			
			FillEnd = mRate.Position.yMax;
		}
		
		private void ApproveClick()
		{
			if(Approve != null)
			{
				Approve();
			}
		}
		
		private void CancelClick()
		{
			PopBack();
			RaiseClose();
		}
		
		public void EnterMessageMode(string term)
		{
			mGrid.Visible = false;
			mRate.Visible = false;
			mRolloverCombo.Visible = true;
			mButtons.Visible = false;

			mRolloverCombo.FillFromMessage(term);
		}
		
        /// <summary>
        /// Both fields are reset when the data or the game is missing, so EnterDataMode never uses
        /// a game left over from an earlier position. mRollover stays null if the game doesn't
        /// implement IRollover.
        /// </summary>
        private void ResolveGame()
        {
            if (mData == null)
            {
                mCurrentGame = null;
                mRollover = null;
                return;
            }

            mCurrentGame = Game.Model.GetGameLogic(mData.Position.GameId);

            if (mCurrentGame == null)
            {
                mRollover = null;
                return;
            }

            mRollover = mCurrentGame as IRollover;

        }
        
		public void MessageAndClose(string term, float delay)
		{
			EnterMessageMode(term);
			PopBack(delay);
			// The asset ends at once, not after the delay.
			closeStreamingAsset();
		}

		private void closeStreamingAsset()
		{
			if(mAsset == null)
			{
				return;
			}
			
			mAsset.OnEnd();
			mAsset = null;
		}
		
		public void EnterDataMode(RolloverDialogData data)
		{
            mData = data;
            ResolveGame();

            if (mCurrentGame == null || mRollover == null)
            {
                return;
            }
			
			// The previous asset ends before a new one is requested, so the dialog holds at most
			// one.
			closeStreamingAsset();

            GameStreamingAsset asset = mCurrentGame.StreamingAssetFromPosition(mData.Position);
            
            // These early returns leave the panels as they were; a position without a game,
            // rollover support or an asset shows nothing new.
            if (asset == null)
			{
				return;
			}
			
			mButtons.Visible = true;
			mAsset = asset;
			mRate.FillFromData(asset, data.Direction);
            mGrid.FillData(mCurrentGame.PresentableDataFromPosition(mData.Position));
			mRolloverCombo.FillFromRolloverData(mData.Position);
			mGrid.Visible = true;
			mRate.Visible = true;
			mRolloverCombo.Visible = true;
			
			// With no options, the dialog shows NoFutureTimeError and closes after 2 seconds.
			// Otherwise index 0 is selected and optionSelected is called directly, so OptionSelect
			// also fires for the default choice.
			if(mRolloverCombo.Combo.Items.Count == 0)
			{
				MessageAndClose("NoFutureTimeError", 2);
			}
			else
			{
				mRolloverCombo.Combo.SelectedIndex = 0;
				optionSelected(mRolloverCombo.Combo, new GameItemSelectedEventArgs(0, mRolloverCombo.Combo.Items.GetItem(0)));
			}
		}
		
		public void EnterProcessingMode(string term)
		{
            GameLogger.ErrorLog("enter proccesing rollover"); 

			mGrid.Visible = false;
			mRate.Visible = false;
			mButtons.Visible = false;
			mRolloverCombo.Visible = true;
			mRolloverCombo.EnterProccessingMode();
		}
		
		public void Open ()
		{
			// Clears the previous selection before the dialog shows.
			mRolloverCombo.Combo.SelectedIndex = -1;
			Pop();
		}

		public void Close()
		{
			PopBack();
			closeStreamingAsset();
		}
		
		public override void AnimatePopBack (GUIComponentAnimation animation)
		{
			base.AnimatePopBack (animation);
			
			mRolloverCombo.Combo.Items.PopBack();
		}

		public void Initialize()
		{

		}

		public override string GUIType 
		{
			get 
			{
				return "rolloverdialog";
			}
		}
	}
}
