/*
 * Base for list rows bound to a platform position and a streaming asset. StartAsset swaps the
 * asset subscription, and each AssetUpdated event goes through the virtual RateChange into doRate.
 * doRate asks the game logic for the position status and estimated profit and recolours the
 * background to match. Update advances the asset and, once the subclass reports that the option's
 * end date has passed, expires the row and collapses it in its parent list. Sell, double-up and
 * rollover clicks check the current rate and the game logic before calling the subclass hooks, and
 * Dispose detaches the asset.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public abstract class GUIStreamingListItemBase : GUIDataListItemBase , IDisposable
	{	
		public GUIStreamingListItemBase(PrivotiaApplicationBase app,  string name, string layout, string backgroundName, GameLogicBase gameLogic) : this(app, name, layout, backgroundName, true, true, gameLogic)
		{
		}
		
		protected GUIStreamingListItemBase(PrivotiaApplicationBase app,  string name, string layout, string backgroundName, bool horizStreach, bool vertStreach, GameLogicBase gameLogic) : this(app, name, layout, backgroundName, horizStreach, vertStreach, "Fill", gameLogic)
		{
		}
		
		bool mNeedToCheckPositionTakeTime = true;
		
		public GUIStreamingListItemBase(PrivotiaApplicationBase app,  string name, string layout, string backgroundName, bool horizStreach, bool vertStreach, string fillName, GameLogicBase gameLogic) : base(app, name, layout, backgroundName, null, horizStreach, vertStreach, fillName)
		{
			mGameLogic = gameLogic;
		}
		
		public AppPlatformPositionBase PlatformPosition { get; protected set;}
		public bool IsCollapsed { get; protected set;}
		
		double Accumilator = 0;

		public GUIScrollList ParentList {get; set;}
		public bool Expired { get; protected set;}
		
		public AppPlatformPositionBase StreamPosition
		{
			get {return PlatformPosition;}
		}
		
		protected AppPlatformOptionBase mOption;
		
		protected GUIButton mSell;
		protected GUIButton mDoubleUpButton;
		protected GUIButton mRollover;
		protected GUIRateLabel mCurrentRate;
		protected decimal? mCurrentPrice;
		
		protected decimal mPositionPayout = 0;
		/// <summary>
		/// doRate overwrites this on every non-null rate.
		/// </summary>
		private decimal mEstimatedPayout = 0;
		public decimal Payout
		{
			get {return mEstimatedPayout;}
			set {mEstimatedPayout = value;}
		}


		protected bool mIsSecondaryView = false;

		/// <summary>
		/// Once true, doRate still updates the rate label but leaves Background alone, unless the
		/// price is null.
		/// </summary>
		protected bool mDoNotChangeBgColorAnymore = false;

		/// <summary>
		/// After this, a neutral status in doRate keeps the closed-line background instead of the
		/// plain one.
		/// </summary>
		public void DeclareAsSecondaryView()
		{
			Background.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Layout_Expendable_Line_closed.Name;
			mIsSecondaryView = true;
			doRate();
		}

		public GameStreamingAsset CurrentAsset { get; private set;}


		int mStartAssetCount = 0;
		/// <summary>
		/// The previous asset is unsubscribed and ended before it is replaced, so its events stop
		/// reaching this row. Passing null only detaches.
		/// </summary>
		public void StartAsset(GameStreamingAsset asset)
		{
			mStartAssetCount ++;
			if (CurrentAsset != null)
			{
				CurrentAsset.AssetUpdated -= AssetUpdated;
				CurrentAsset.OnEnd();
			}

			CurrentAsset = asset;
			
			if (CurrentAsset != null)
			{
				CurrentAsset.ApplyHistory(null);

				CurrentAsset.OnStart();
				CurrentAsset.AssetUpdated += AssetUpdated;
			}
		}

		protected override void Update ()
		{
			base.Update ();
			
			if (CurrentAsset != null)
			{
				CurrentAsset.Update();
			}
			

			
			// Expired makes this run once. The row collapses itself and then any CollapseItem,
			// which it first flags as ended.
			if ((PlatformPosition as AppPlatformPositionBase) != null && !Expired && IsOptionEndDate())
			{
				Expired = true;
				
				if (ParentList != null)
				{
					IsCollapsed = true;
					ParentList.CollapseBack (mCollapseableThis);
					if (CollapseItem != null)
					{
						CollapseItem.CollapsePositionEnd = true;
						ParentList.CollapseBack (CollapseItem);
					}
				}
			}
		}
		
		public abstract void DoButtons();

		protected IScrollListCollapseable mCollapseableThis;
		
		
		
		public float CollapseStart(bool open)
		{
			return 0.0f;
		}
		
		public void CollapseEnd(bool open)
		{
		}
		

		/// <summary>
		/// Returns silently if there is no asset, no rate, or the game logic refuses. The cast
		/// throws if mGameLogic does not implement IDoubleup, and the same holds for the rollover
		/// and sell casts below.
		/// </summary>
		protected void DoubleUp()
		{
			if (CurrentAsset == null)
			{
				return;
			}
			decimal? rate = CurrentAsset.CurrentRate;
			if (rate == null)
			{
				return;
			}
			if (! ((IDoubleup)mGameLogic).CanDoubleUp(PlatformPosition, (decimal)rate))
			{
				return;
			}

			DoubleupInnerProcedure(rate);
		}
		
		
		protected void RolloverClick()
		{
			if (CurrentAsset == null)
			{
				return;
			}
			decimal? rate = CurrentAsset.CurrentRate;
			if (rate == null)
			{
				return;
			}
			if (! ((IRollover)mGameLogic).CanRollover(PlatformPosition, (decimal)rate))
			{
				return;
			}

			RolloverInnerProcedure(rate);
			
		}
		
		protected virtual void RateChange(object sender, GameAssetData.AssetChangeEventArgs args)
		{
			mCurrentPrice = args.Rate;
			doRate ();
		}

		/// <summary>
		/// A named handler lets StartAsset and Dispose remove the same delegate they added.
		/// </summary>
		void AssetUpdated(object sender, GameAssetData.AssetChangeEventArgs e)
		{
			RateChange(sender, e);
		}
		
		/// <summary>
		/// A second call does nothing, since CurrentAsset is cleared.
		/// </summary>
		public void Dispose()
		{
			if (CurrentAsset != null)
			{
				CurrentAsset.AssetUpdated -= AssetUpdated;
				CurrentAsset.OnEnd();
				CurrentAsset = null;
			}
		}

		protected void SellClick()
		{
			if (CurrentAsset == null)
			{
				return;
			}
			decimal? rate = CurrentAsset.CurrentRate;
			if (rate == null)
			{
				return;
			}

			if (! ((ISellable)mGameLogic).CanSell(PlatformPosition, (decimal)rate))
			{
				return;
			}

			SellPositionInnerProcedure(rate);
		}
		
		protected abstract decimal Investment {get;}
		
		protected abstract bool IsOptionEndDate();
		
		protected abstract void DoubleupInnerProcedure(decimal? rate);
		
		protected abstract void RolloverInnerProcedure(decimal? rate);
		
		protected abstract void SellPositionInnerProcedure(decimal? rate);
		


		/// <summary>
		/// A null price shows "N/A" and the neutral background even when the background is locked.
		/// Only the exact strings "win" and "loose" pick green or red; any other status counts as
		/// neutral.
		/// </summary>
		protected virtual void  doRate()
		{
			if (mCurrentPrice == null)
			{
				mCurrentRate.Text = "N/A";
				Background.DrawableName = Game.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name;
			}
			else
			{
				mCurrentRate.SetCurrency((decimal)mCurrentPrice, false);
				
				string positionStatus = mGameLogic.GetPositionStatus(PlatformPosition, (decimal)mCurrentPrice);
				
				//get estimated payout
				mEstimatedPayout = mGameLogic.GetEstimatedProfit(PlatformPosition, (decimal)mCurrentPrice);
				
				if (positionStatus == "win")
				{
					if (! mDoNotChangeBgColorAnymore)
					{
						Background.DrawableName = Game.Resources.SpriteSheetCommon.Unity_List_Item_Position_Green.Name;
					}
				}
				else if (positionStatus == "loose")
				{
					if (! mDoNotChangeBgColorAnymore)
					{
						Background.DrawableName = Game.Resources.SpriteSheetCommon.Unity_List_Item_Position_Red.Name;
					}
				}
				else
				{
					if (! mDoNotChangeBgColorAnymore)
					{
						if (mIsSecondaryView)
						{
							Background.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Layout_Expendable_Line_closed.Name;
						}
						else
						{
							Background.DrawableName = Game.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name;
						}
					}
				}
			}
			
		}

		protected GameLogicBase mGameLogic;



	}
}
