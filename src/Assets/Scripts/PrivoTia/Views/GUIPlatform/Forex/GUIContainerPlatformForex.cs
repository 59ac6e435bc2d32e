/*
 * Runs the forex trading screen inside a split platform container, with a side panel of buy and
 * sell buttons, a top panel for choosing the forex selection, and a graph view. When an asset is
 * picked, the first forex rule for it goes to the top panel. Changes to the top panel's selection
 * then flow to the side panel and the graph. A buy or sell click turns asset 0, the rule, the
 * selection and the clicked rate into a take-position request.
 */
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIContainerPlatformForex : GUISplitPlatformContainer
	{
		private GUIForexSideContainer mSideContainer;
		private GUIForexTopContainer mTopContainer;
		private GUIForexPlatformGraphView mGraphView;
		private AppForexGame mForex;
		/// <summary>
		/// Null after SelectNone or when the asset has no forex rule; a null rule makes buy and
		/// sell clicks do nothing.
		/// </summary>
		private AppPlatformForexRule mRule;
		private AppForexSelection mSelection;

		public GUIContainerPlatformForex(PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Container_Forex , SplitLayoutNames.Right) {
			mForex = Game.Model.ForexGameModel;
			AddChild(mSideContainer = new GUIForexSideContainer(app, AppLayoutNames.Unity_Forex_Container_Take_Position));
			mSideContainer.Call.OnClick += CallClick;
			mSideContainer.Put.OnClick += PutClick;
			// Each hover handler records its own flag and clears the graph only when the other
			// button is not hovered, so moving from buy onto sell never leaves it empty.
			mSideContainer.Call.HoverChange += delegate (bool hover) {
				mCallHoverd = hover;
				if (hover)
					mGraphView.SetAsBuy();
				else if (!mPutHovered)
					mGraphView.SetAsEmpty();
			};
			mSideContainer.Put.HoverChange += delegate (bool hover) {
				mPutHovered = hover;
				if (hover)
					mGraphView.SetAsSell();
				else if(!mCallHoverd)
					mGraphView.SetAsEmpty();
			};
		}

		/// <summary>
		/// The rate is the button's last computed price. It goes into AdditionalData after the
		/// selection, at index 1. Nothing starts unless asset 0, the rule and the selection are all
		/// set.
		/// </summary>
		private void CallClick(decimal rate) {
			GameLogger.ErrorLog("forex call");
			AppPlatformAssetData asset = GetAsset(0);
			if (asset != null)
				GameLogger.ErrorLog(asset.name);
			if (!(asset == null || mRule == null || mSelection == null)) {
				GameLogger.ErrorLog("forex in");
				AppTakePositionData data = new AppTakePositionData(mForex.GameName, mRule, asset, 0, GamePositionDirection.Call);
				data.AdditionalData = new object[] { mSelection, rate };
				mForex.StartTakePositionLogic(data);
			}
		}
		private void PutClick(decimal rate) {
			GameLogger.ErrorLog("forex put");
			AppPlatformAssetData asset = GetAsset(0);
			if (asset != null)
				GameLogger.ErrorLog(asset.name);
			if (!(asset == null || mRule == null || mSelection == null)) {
				GameLogger.ErrorLog("forex in");
				AppTakePositionData data = new AppTakePositionData(mForex.GameName, mRule, asset, 0, GamePositionDirection.Put);
				data.AdditionalData = new object[] { mSelection, rate };
				mForex.StartTakePositionLogic(data);
			}
		}

		public override void SelectNone() {
			base.SelectNone();
			mRule = null;
			GraphView.SetAsset(null);
			mSideContainer.SetSelection(null);
		}

		protected override void OnAssetSelected(int index, AppPlatformAssetData asset) {
			if(asset == null) {
				SelectNone();
				return;
			}
			// Takes the first option available for the asset id; if there is none, or it is not a
			// forex rule, the cast gives null and null is passed on.
			AppPlatformForexRule rule = mForex.OptionFilter.AssetAvailableOptions((int)asset.id.Value).FirstOrDefault() as AppPlatformForexRule;
			SelectOption(index, rule);

		}
		
		protected override void OnAssetChanged(int index) {
		}

		protected override void OnStreamingAssetChanged(int index) {
			
			// Reads the graph request at index 0 whatever index changed, and stops when there is
			// none.
			AppGraphDataRequest request = GetGraphDataRequest(0);
			if (request == null)
				return;
			GameLogger.ErrorLog(GetStreamingAsset(index).AssetId);
			GraphView.SetAsset(request);
		}

		public override string PlatfromName {
			get { return "forex"; }
		}
		
		protected override void OnOptionSelected(int index, AppPlatformOptionBase option) {
			AppPlatformForexRule r = option as AppPlatformForexRule;
			mRule = r;
			mTopContainer.SetRule(r);
		}

		private void ForexSelectionChanged(AppForexSelection obj) {
			mSelection = obj;
			mSideContainer.SetSelection(obj);
			mGraphView.SetSelection(obj);
			
			
		}
		protected override GUIAbstractPlatformTopView CreateTopView() {
			mTopContainer = new GUIForexTopContainer(Game, AppLayoutNames.Unity_Forex_Container_Top);
			mTopContainer.OnSelectionChanged += ForexSelectionChanged;
			
			return mTopContainer;
		}

		protected override GUIAbstractPlatformGraphView CreateGraphView() {
			return mGraphView = new GUIForexPlatformGraphView(Game, AppLayoutNames.Unity_Forex_Container_Graph, AppLayoutNames.Unity_Forex_Container_Graph);
		}

		/// <summary>
		/// Hover state of the two buttons, shared by the hover handlers set up in the constructor.
		/// </summary>
		private bool mCallHoverd, mPutHovered;
	}
}
