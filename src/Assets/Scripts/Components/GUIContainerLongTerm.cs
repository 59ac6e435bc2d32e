/*
 * Long-term variant of the binary platform that draws two rate marks on the graph. The priced mark
 * tracks streaming asset 0 with up and down arrows; the grey unpriced mark tracks a second stream
 * that this container requests itself from the graph data model. AddMarks rebuilds both marks
 * whenever the graph reports data or drops its asset. The container owns the unpriced stream's
 * lifecycle: it updates the stream each frame and ends it on exit and before the streaming asset
 * changes.
 */
namespace AssemblyCSharp
{
	public class GUIContainerLongTerm : GUIContainerPlatformBinary
	{
		private GUIContainerGraph mGraph;
		private GUIRateLabel mUnpricedMark;
		private GUIRateLabel mPricedMark;
		private GameStreamingAsset mUnpricedStream;
		private GameStreamingAsset mPricedStream;
		
		public GUIContainerLongTerm(PrivotiaApplicationBase app, string name, AppBinaryGame game) : base(app, name, game)
		{
			mUnpricedMark = CreateLabel(true);
			mPricedMark = CreateLabel(false);
			
			mGraph = ((GUIBinaryPlatformGraphView)GraphView).Graph;
			mGraph.GraphDataAvailable += AddMarks;
			mGraph.OnAssetDroped += AddMarks;
			mGraph.AddMark = false;
		}

		/// <summary>
		/// isGrey selects the unpriced font and grey arrows for every direction. Otherwise the
		/// label gets the pip font, a mirrored background and green, red and grey arrows.
		/// </summary>
		private GUIRateLabel CreateLabel(bool isGrey)
		{
			GUIRateLabel label;
			if(!isGrey)
			{
				label = new GUIRateLabel(Game, string.Empty, string.Empty, Game.Resources.GraphPipFont, Game.Resources.GraphPipFont.Size);
				label.MirrorBackground = true;
			}
			else
			{
				label = new GUIRateLabel(Game, string.Empty, string.Empty, Game.Resources.GraphUnpricedPipFont, 
				                         Game.Resources.GraphUnpricedPipFont.Size);
			}
			
			label.WordWrap = false;
			if(!isGrey)
			{
				label.CurrencyBackgroundDrawableUp = Game.Resources.SpriteSheetCommon.Unity_Green_AssetArrow.Name;
				label.CurrencyBackgroundDrawableDown = Game.Resources.SpriteSheetCommon.Unity_Red_AssetArrow.Name;
				label.CurrencyBackgroundDrawableGrey = Game.Resources.SpriteSheetCommon.Unity_Grey_AssetArrow.Name;	
			}
			else
			{
				label.CurrencyBackgroundDrawableUp = Game.Resources.SpriteSheetCommon.Unity_Grey_AssetArrow.Name;
				label.CurrencyBackgroundDrawableDown = Game.Resources.SpriteSheetCommon.Unity_Grey_AssetArrow.Name;
				label.CurrencyBackgroundDrawableGrey = Game.Resources.SpriteSheetCommon.Unity_Grey_AssetArrow.Name;
			}
			return label;
		}
		
		public override string PlatfromName
		{
			get { return "longTerm";	}
		}


		/// <summary>
		/// Applies the long-term font to the expiry selector when the base creates a binary top
		/// view. Other view types pass through unchanged.
		/// </summary>
		protected override GUIAbstractPlatformTopView CreateTopView()
		{
			GUIAbstractPlatformTopView view =  base.CreateTopView();
				var concrete = view as GUIPlatformBinaryTopView;
			if(concrete != null)
			{
				concrete.MakeLongTerm();
			}
			return view;
		}
		
		protected override void OnExit ()
		{
			base.OnExit ();
			
			if(mUnpricedStream != null)
				mUnpricedStream.OnEnd();
		}

		/// <summary>
		/// Ends the current unpriced stream before the base switches asset; AddMarks later replaces
		/// it.
		/// </summary>
		protected override void OnStreamingAssetChanged (int index)
		{
			if(mUnpricedStream != null)
				mUnpricedStream.OnEnd();
			
			base.OnStreamingAssetChanged (index);
		}
		
		protected override void Update ()
		{
			base.Update ();
			
			if(mUnpricedStream != null)
				mUnpricedStream.Update();
		}

		private void AddMarks()
		{
			// Existing marks are unhooked and cleared first, so repeated calls never stack
			// duplicate marks.
			foreach(var mark in mGraph.GraphView.Marks)
			{
				mark.Unhook();
			}
			mGraph.GraphView.Marks.Clear();
			
			mPricedMark.Visible = true;
			mUnpricedMark.Visible = true;
			
			var data = GetAsset(0);
			var pricedStream = GetStreamingAsset(0);
			
			// Uses 3 tail digits when the asset or its tailDigits is missing. The same value goes
			// to both marks.
			int unpricedTailDigits = 3;
			if(data != null && data.tailDigits.HasValue)
			{
				unpricedTailDigits = data.tailDigits.Value;
			}
			
			mPricedMark.TailDigits = unpricedTailDigits;
			
			var pricedGraphMark = new GUIGraphView.GraphMark(pricedStream, 0, mPricedMark, 0.5f, true, UnityEngine.Color.white);
			mGraph.GraphView.Marks.Add(pricedGraphMark);
			mPricedStream = pricedStream;
			
			// Without asset data only the priced mark is added. Otherwise the unpriced stream is
			// started and seeded with ApplyHistory(null) before its mark is added, and the priced
			// mark is set to follow it.
			if(data != null)
			{
				var request = new AppGraphDataRequest(PlatfromName, data, null, null, null);
				var unpricedStream = Game.Model.GraphDataModel.RequestStreamingGraphData(request);
				mUnpricedStream = unpricedStream;
				mUnpricedMark.TailDigits = unpricedTailDigits;
				unpricedStream.OnStart();
				unpricedStream.ApplyHistory(null);
				var unpricedGraphMark = new GUIGraphView.GraphMark(unpricedStream, 0, mUnpricedMark, 1.0f, false, UnityEngine.Color.black);
				mGraph.GraphView.Marks.Add(unpricedGraphMark);
				pricedGraphMark.FollowMark = unpricedGraphMark;
			}
		}
	}
}
