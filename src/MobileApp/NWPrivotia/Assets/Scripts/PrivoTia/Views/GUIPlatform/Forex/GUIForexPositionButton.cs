/*
 * Buy or sell button that streams the rate of its selection's asset and shows the price, stop
 * loss, take profit and pip value from the forex model. SetSelection restarts the stream when the
 * rule changes. Each stream update then recomputes the figures through UpdateData. OnClick passes
 * the last computed price, and Update raises HoverChange whenever the pointer enters or leaves the
 * button. Initialize must run before any selection with a rate arrives, because mGame is set
 * there.
 */
using System;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIForexPositionButton : GUILayoutPanel,IMVCItem
	{
		private AppForexGame mGame;
		private GUIImage mDirectionIcon;
		private GUILabel mDirectionTitle;
		private GUIRateLabel mRate;
		private GUIImage mBackground;
		private GUIHorizontalGrid mGrid;
		/// <summary>
		/// "buy" or "sell", set by MakeCallButton or MakePutButton and passed to GetBuySellData.
		/// </summary>
		private string mType;
		private AppForexSelection mSelection;
		private int? mRuleId;
		private GameStreamingAsset mStreamAsset;
		private decimal? mCurrentRate;
		/// <summary>
		/// Price sent by OnClick; it is cleared only when the stream is torn down, and a click
		/// before the first computed price does nothing.
		/// </summary>
		private decimal? mButtonRate;
		private GUIGridItem mStopLoss;
		private GUIGridItem mTakeProfit;
		private GUIGridItem mPipValue;
		private string mTailDigitsFormat;
		public GUIForexPositionButton(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Forex_Label_Call) {
			AddChild(mBackground = new GUIImage(app, "Fill", null));
			// A full-size invisible button covers the whole panel, so a click anywhere on it
			// counts.
			AddChild(mAll = new GUIButton(app, "Fill", null));
			mAll.OnClick += delegate() {
				if (mButtonRate.HasValue && OnClick != null)
					OnClick(mButtonRate.Value);
			};
			mTailDigitsFormat = GameCommon.TailDigitsToFormatOmit(3);
			mBackground.HorizontalStretch = true;
			mBackground.VerticalStretch = true;
			AddChild(mDirectionIcon = new GUIImage(app, AppLayoutNames.Unity_Icon, null));
			AddChild(mDirectionTitle = new GUILabel(app, AppLayoutNames.Unity_Label_Text, string.Empty, app.Resources.ForexPositionButtonTitleFont));
			mDirectionTitle.Alignment = TextAnchor.LowerLeft;
			var ratefonts = app.Resources.ForexPositionButtonRateFont;
			AddChild(mRate = new GUIRateLabel(app, AppLayoutNames.Unity_Label_Rate, string.Empty, ratefonts, ratefonts.Size));
			mRate.Alignment = TextAnchor.LowerRight;
			AddChild(mGrid = new GUIHorizontalGrid(app, AppLayoutNames.Unity_Forex_Bottom_Details, false, AppLayoutNames.Unity_Forex_Bottom_Details, AppLayoutNames.Unity_Forex_Bottom_Details_1, "Unity_Forex_Bottom_Details_", 3));
			mGrid.ActiveCells = 3;
			
			mStopLoss = mGrid.GetItemAt(0);
			mTakeProfit = mGrid.GetItemAt(1);
			mPipValue = mGrid.GetItemAt(2);

			mStopLoss.Caption.SetResourceText("(t)Stop Loss");
			mStopLoss.Caption.SetFontInfo(app.Resources.ForexPositionButtonDataCaptionFont);
			mStopLoss.Data.SetFontInfo(app.Resources.ForexPositionButtonDataValueFont);

			mTakeProfit.Caption.SetResourceText("(t)Take Profit");
			mTakeProfit.Caption.SetFontInfo(app.Resources.ForexPositionButtonDataCaptionFont);
			mTakeProfit.Data.SetFontInfo(app.Resources.ForexPositionButtonDataValueFont);

			mPipValue.Caption.SetResourceText("(t)Pips Value");
			mPipValue.Caption.SetFontInfo(app.Resources.ForexPositionButtonDataCaptionFont);
			mPipValue.Data.SetFontInfo(app.Resources.ForexPositionButtonDataValueFont);
		}

		public void Initialize() {
			mGame = Game.Model.ForexGameModel;
		}

		public event Action<decimal> OnClick;
		private GUIButton mAll;
		private bool mIsHovered;

		protected override void Update() {
			base.Update();
			if (mStreamAsset != null)
				mStreamAsset.Update();

			// Compares with the last state so that HoverChange fires only when the state changes,
			// not every frame.
			bool mouseOver = Position.Contains(MousePosition);
			if (mouseOver != mIsHovered) {
				HoverChange(mouseOver);
				mIsHovered = mouseOver;
			}
		}

		public event Action<bool> HoverChange;
		public void MakePutButton() {
			mBackground.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Forex_Btn_Red.Name;
			mDirectionIcon.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Forex_Sell_Icon.Name;
			mDirectionTitle.SetResourceText("(t)SELL");
			mType = "sell";
		}
		

	
		
		public void MakeCallButton() {
			mBackground.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Forex_Btn_Green.Name;
			mDirectionIcon.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Forex_Buy_Icon.Name;
			mDirectionTitle.SetResourceText("(t)BUY");
			mType = "buy";
		}
		private void UpdateData() {
			if (!mCurrentRate.HasValue || mSelection == null) {
				mStopLoss.Data.Text = "N/A";
				mTakeProfit.Data.Text = "N/A";
				mPipValue.Data.Text = "N/A";
				mRate.Text = "N/A";
				return;
			}
			// The price computed for the button's direction from the current rate; it becomes the
			// clickable price as well as the displayed one.
			var data = mGame.GetBuySellData(mSelection, mCurrentRate.Value, mType);
			mButtonRate = data.Rate;
			mRate.SetCurrency(data.Rate);
			mStopLoss.Data.Text = string.Format(mTailDigitsFormat, data.StopLoss);
			mTakeProfit.Data.Text = string.Format(mTailDigitsFormat, data.TakeProfit);
			mPipValue.Data.Text = Game.Model.FormatCurrency(data.PipValue);
			
		}
		private void AssetUpdated(object sender, GameAssetData.AssetChangeEventArgs e) {
			mCurrentRate = e.Rate;
			UpdateData(); 

			
			
		}

		

		private void GetStreamingAsset() {
			// Tears down the old stream, clearing both rates, so that UpdateData below shows "N/A"
			// until the new stream reports.
			if (mStreamAsset != null) {
				mCurrentRate = null;
				mButtonRate = null;
				mStreamAsset.AssetUpdated -= AssetUpdated;
				mStreamAsset.OnEnd();
				mStreamAsset = null;
			}
			UpdateData();
			if (mSelection == null)
				return;
			AppPlatformAssetEntry asset = Game.Model.Connection.GetAssetDataById(mSelection.Rule.assetId.Value);
			if (asset == null || asset.AssetData == null)
				return;
			// Tail digits come from the asset data, with 3 as the default, and drive both the rate
			// label and the detail format.
			int tailDigits = 3;
			if (asset.AssetData.tailDigits.HasValue)
				tailDigits = asset.AssetData.tailDigits.Value;
			mRate.TailDigits = tailDigits;
			mTailDigitsFormat = GameCommon.TailDigitsToFormatOmit(tailDigits);
			AppGraphDataRequest request = new AppGraphDataRequest(mGame.GameName, asset.AssetData , mSelection.Rule, 10, string.Empty, string.Empty, string.Empty, null);
			mStreamAsset = Game.Model.GraphDataModel.RequestStreamingGraphData(request);
			mStreamAsset.AssetUpdated += AssetUpdated;
			mStreamAsset.ApplyHistory(null);
			mStreamAsset.OnStart();

		}

		public void SetSelection(AppForexSelection selection) {
			bool sameRule = false;
			// The stream restarts when either selection is null or the rule ids differ; a
			// selection with the same rule only refreshes the figures.
			if (selection == null || mSelection == null) {
				sameRule = true;
			} else if (selection.Rule.id != mSelection.Rule.id) {
				sameRule = true;
			}
			mSelection = selection;
			if (sameRule) {
				GetStreamingAsset();
			}
			UpdateData();
		}
	}
}
