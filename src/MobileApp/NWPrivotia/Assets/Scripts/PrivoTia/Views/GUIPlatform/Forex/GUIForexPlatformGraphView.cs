/*
 * Graph view that streams the rate of the chosen asset and shows take-profit and stop-loss
 * indicators for a buy or sell direction. The values need a direction, a selection and a rate:
 * SetAsBuy or SetAsSell sets the direction, SetSelection sets the selection, and stream updates
 * set the rate. SetAsset replaces the stream and resets the rate.
 */
namespace AssemblyCSharp
{
	public class GUIForexPlatformGraphView : GUIBinaryPlatformGraphView
	{
		private GUIForexGraphIndicator mTakeProfit;
		private GUIForexGraphIndicator mStopLoss;
		private GameStreamingAsset mAsset;
		private AppForexSelection mSelection;
		private decimal? mAssetRate;
		/// <summary>
		/// "buy", "sell", or null when no direction is hovered; a null value stops UpdateData.
		/// </summary>
		private string mType;
		private string mTailForamt = GameCommon.TailDigitsToFormatOmit(3);
		public GUIForexPlatformGraphView(PrivotiaApplicationBase app, string name, string layoutName) : base(app, name, layoutName) {
			Graph.SetLayout(AppLayoutNames.Unity_Layout_Graph_View_Forex);
			Graph.AddChild(mTakeProfit = new GUIForexGraphIndicator(app, AppLayoutNames.Unity_Forex_Graph_Indicator));
			Graph.AddChild(mStopLoss = new GUIForexGraphIndicator(app, AppLayoutNames.Unity_Forex_Graph_Indicator_bottom));
			mTakeProfit.MakeTakeProfit();
			mStopLoss.MakeStopLoss();
			mTakeProfit.Visible = false;
			mStopLoss.Visible = false;
		}

		protected override void Update() {
			base.Update();
			// Pumps the stream each frame so that AssetUpdated fires.
			if (mAsset != null)
				mAsset.Update();
		}

		public void SetSelection(AppForexSelection selection) {
			mSelection = selection;
			UpdateData();
		}

		private void UpdateData() {
			if (mType == null)
				return;
			
			// With no rate yet or no selection, the indicators keep their last text, which is
			// "N/A" after SetAsset or SetAsEmpty.
			if(mSelection != null && mAssetRate.HasValue) {
				AppForexBuySellData data = Game.Model.ForexGameModel.GetBuySellData(mSelection, mAssetRate.Value, mType);
				mTakeProfit.SetValue(string.Format(mTailForamt, data.TakeProfit));
				mStopLoss.SetValue(string.Format(mTailForamt, data.StopLoss));
				
			}

		}
		public void SetAsSell() {
			mType = "sell";
			mTakeProfit.SetBackground(Game.Resources.SpriteSheetCommon.Unity_Forex_Graph_Indicator_Top_Red.Name, true, true);
			mStopLoss.SetBackground(Game.Resources.SpriteSheetCommon.Unity_Forex_Graph_Indicator_Bottom_Red.Name, true, true);

			mTakeProfit.Visible = true;
			mStopLoss.Visible = true;
			UpdateData();
		}

		public void SetAsEmpty() {
			mType = null;
			mTakeProfit.Visible = false;
			mStopLoss.Visible = false;
			mTakeProfit.SetValue("N/A");
			mStopLoss.SetValue("N/A");
		}
		public void SetAsBuy() {
			mType = "buy";
			mTakeProfit.SetBackground(Game.Resources.SpriteSheetCommon.Unity_Forex_Graph_Indicator_Top.Name, true, true);
			mStopLoss.SetBackground(Game.Resources.SpriteSheetCommon.Unity_Forex_Graph_Indicator_Bottom.Name, true, true);
			mTakeProfit.Visible = true;
			mStopLoss.Visible = true;
			UpdateData();
		}

		private void AssetUpdate(object sender, GameAssetData.AssetChangeEventArgs args) {
			mAssetRate = args.Rate;
			UpdateData();
		}

		public override void SetAsset(AppGraphDataRequest request) {
			base.SetAsset(request);
			// Stops and unsubscribes the old stream first, so updates for the previous asset can
			// no longer reach the indicators.
			if(mAsset != null) {
				mAsset.OnEnd();
				mAsset.AssetUpdated -= AssetUpdate;
				mAsset = null;
			}

			 mAssetRate = null;
			mTakeProfit.SetValue("N/A");
			mStopLoss.SetValue("N/A");
			if (request == null)
				return;
			if (request.Data == null)
				return;
			// Falls back to 3 tail digits when the asset data gives none.
			int tailDigits = 3;
			if (request.Data.tailDigits.HasValue)
				tailDigits = request.Data.tailDigits.Value;
			mTailForamt = GameCommon.TailDigitsToFormatOmit(tailDigits);
			mAsset = Game.Model.GraphDataModel.RequestStreamingGraphData(request);
			if(mAsset != null) {
				mAsset.ApplyHistory(null);
				mAsset.AssetUpdated += AssetUpdate;
				mAsset.OnStart();
			}
		}
		
		
	}
}
