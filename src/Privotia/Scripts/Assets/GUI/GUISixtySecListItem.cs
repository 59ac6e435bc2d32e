/*
 * A list row that shows one sixty-second position: asset, strike rate, live rate, countdown bar
 * and payout, and then its won, lost or tie outcome. FillFromPosition loads the position, its rule
 * and asset, starts the asset stream and fills the labels; rate updates from the base class reach
 * RateChange and doRate, which refresh the live rate and payout. Tick is fed from outside and
 * drives the countdown label and bars. Once the tick value reaches zero or below, Update polls the
 * sixty-second model for the position status, switches mMode, and after a five-second display
 * collapses the row out of its parent list.
 */
using System;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUISixtySecListItem : GUIStreamingListItemBase, IGUIClickable, IScrollListCollapseable, IPayoutInfo
	{
		GUILabel mPositionId;
		GUIImage mAssetIcon;
		GUIRateLabel mStrikeRate;
		GUILabel mLabelAssetName;
		GUIImage mCallPut;
		GUILabel mPositionTime;
		GUILabel mStatus;
		GUILabel mInvestment;
		GUILabel mPayout;
		GUIButton mAll;

		GUITimeBar mCountDown;
		GUITimeBar mCountDownRed;

		/// <summary>
		/// Holds one of the three MODE_ constants. RateChange, doRate, Tick and Update all check it
		/// to decide which updates still apply.
		/// </summary>
		int mMode = MODE_NORMAL;
		decimal mInvestmentValue = 0;

		/// <summary>
		/// Latest value passed to Tick. Update only polls the position status once this is zero or
		/// below.
		/// </summary>
		double mPositionTickNow;
		/// <summary>
		/// Seconds a result stays on screen. The result modes set it to 5 and Update counts it down
		/// with Time.deltaTime; below zero the row expires.
		/// </summary>
		float mLastTime = 1f;
		
		const int MODE_NORMAL = 0;
		const int MODE_VALIDATING = 1;
		const int MODE_RESULT = 2;

		public GUISixtySecListItem(PrivotiaApplicationBase app) : base(app, string.Empty, AppLayoutNames.Unity_Layout_60sec_Positon, app.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name, true, false, app.Model.SixtySecondGameModel)
		{
			// The base Update collapses this row through this reference when the rule's end time
			// passes.
			mCollapseableThis = this;

			DefaultMatcher = new GameProportionalStrechLayoutMatcher();

			GameFontInfo textFont = app.Resources.SixtySecListItemFont;


			AddChild(mPositionId = new GUILabel(app, AppLayoutNames.Unity_Label_Position, string.Empty, textFont));
			mPositionId.Alignment = TextAnchor.MiddleCenter;

			AddChild(mAssetIcon = new GUIImage(app, AppLayoutNames.Unity_Layout_Binary_Positon_Asset, null, true));

			AddChild(mStrikeRate = new GUIRateLabel(app, AppLayoutNames.Unity_Label_Strike_Rate, string.Empty, textFont, textFont.Size));
			mStrikeRate.OverrideMatcher = new GameStretchMatcher();

			AddChild(mCurrentRate = new GUIRateLabel(app, AppLayoutNames.Unity_Label_Current_Rate, string.Empty, textFont, textFont.Size));
			mCurrentRate.OverrideMatcher = new GameStretchMatcher();
			mCurrentRate.Alignment = TextAnchor.MiddleCenter;

			AddChild(mLabelAssetName = new GUILabel(app, AppLayoutNames.Unity_Label_Call_Put, string.Empty, textFont));
			mLabelAssetName.Truncate = true;
			mLabelAssetName.TruncateAmount = 8;
			mLabelAssetName.Alignment = TextAnchor.MiddleCenter;
			mLabelAssetName.TextClip = true;

			AddChild(mCallPut = new GUIImage(app, AppLayoutNames.Unity_Layout_Binary_Positon_Arrow, null));

			AddChild(mPositionTime = new GUILabel(app, AppLayoutNames.Unity_Label_Start_Date, string.Empty, textFont));
			mPositionTime.Alignment = TextAnchor.MiddleCenter;
			AddChild(mInvestment = new GUILabel(app, AppLayoutNames.Unity_Label_Investment, string.Empty, textFont));
			mInvestment.Alignment = TextAnchor.MiddleCenter;
			AddChild(mPayout = new GUILabel(app, AppLayoutNames.Unity_Label_Payout, string.Empty, textFont));
			mPayout.Alignment = TextAnchor.MiddleCenter;

			AddChild(mStatus = new GUILabel(app, AppLayoutNames.Unity_Layout_Binary_Positon_Counter, string.Empty, textFont));




			// Both bars share one layout slot. Update shows at most one of them at a time,
			// choosing by background colour, and Tick keeps their fill equal so switching between
			// them does not jump.
			AddChild(mCountDown = new GUITimeBar(app, AppLayoutNames.Unity_Layout_Binary_Positon_Counter, app.Resources.SpriteSheetCommon.Unity_Layout_60sec_Counted_Green.Name, null, app.Resources.CountMaterial.Name));
			AddChild(mCountDownRed = new GUITimeBar(app, AppLayoutNames.Unity_Layout_Binary_Positon_Counter, app.Resources.SpriteSheetCommon.Unity_Layout_60sec_Counted_Red.Name, null, app.Resources.CountRedMaterial.Name));
			mCountDownRed.Visible = false;

			AddChild(mAll = new GUIButton(app, "Fill", null));
			mAll.TapOnly = true;
			mAll.OnClick += selected;
			
		
			// A huge starting value keeps Update from polling the status before the first Tick
			// supplies a real value.
			mPositionTickNow = int.MaxValue;
			// On each OnPositionStatus raised by the sixty-second model, the event argument is
			// written as this row's payout.
			app.Model.SixtySecondGameModel.OnPositionStatus += OnPositionStatus;
		}
		
		public override void DoButtons()
		{
		}
		

		public int Mode
		{
			get { return mMode; }
		}
				
		/// <summary>
		/// Shows "..." until a price is known. Otherwise it parses the argument and rounds it to
		/// cents: 12.345 gives Math.Round(1234.5) = 1234 (decimal rounding goes to even), then
		/// 12.34. Text that does not parse leaves the label unchanged.
		/// </summary>
		void OnPositionStatus(object sender, SimpleEventArgs args)
		{
			if (mCurrentPrice == null)
			{
				mPayout.Text = "...";
			}
			else
			{
				decimal payout;
				if (Decimal.TryParse(args.Arg, out payout))
				{
					mPayout.Text = Game.Model.FormatCurrency(Math.Round(payout * 100) * 0.01m);
				}
			}
		}



		/// <summary>
		/// Casts mOption to the sixty-second rule, so it needs FillFromPosition to have set a rule
		/// with an end timestamp. The base Update calls it only when PlatformPosition is set, and
		/// both are assigned together.
		/// </summary>
		protected override bool IsOptionEndDate()
		{
			decimal dt = (mOption as AppPlatfrom60SecRule).endTimeTimestamp.Value;
			return (Game.Model.Time.UtcNow > GameCommon.UnixTimeStampToDateTime(dt));
		}

		/// <summary>
		/// Locks the background so doRate stops recolouring it, and resets it to the neutral
		/// sprite. It does not start the result timer.
		/// </summary>
		void ValidatingMode()
		{
			mDoNotChangeBgColorAnymore = true;


			mMode = MODE_VALIDATING;

			Background.DrawableName = Game.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name;
			mStatus.SetResourceText("OpenPositionValidation");
		}

		/// <summary>
		/// The result modes share these steps: lock the background, enter result mode, start the
		/// 5-second display, take the closing rate from the position and run doRate once. The
		/// current-rate label then shows that rate, while the payout text is left as it was.
		/// </summary>
		void WinMode()
		{
			mDoNotChangeBgColorAnymore = true;


			mMode = MODE_RESULT;

			Background.DrawableName = Game.Resources.SpriteSheetCommon.Unity_List_Item_Position_Green_Solid.Name;

			mStatus.SetResourceText("won");
			
			mLastTime = 5;
			
			mCurrentPrice = ((App60SecPlatformPosition)PlatformPosition).currentRate.Value;
			doRate();
		}
		
		/// <summary>
		/// Same steps as WinMode, with the red solid background.
		/// </summary>
		void LooseMode()
		{
			mDoNotChangeBgColorAnymore = true;

			mMode = MODE_RESULT;

			Background.DrawableName = Game.Resources.SpriteSheetCommon.Unity_List_Item_Position_Red_Solid.Name;

			mStatus.SetResourceText("lost");

			mLastTime = 5;
			
			mCurrentPrice = ((App60SecPlatformPosition)PlatformPosition).currentRate.Value;
			doRate();
		}
		
		/// <summary>
		/// Same steps as WinMode, with the neutral background.
		/// </summary>
		void TieMode()
		{
			mDoNotChangeBgColorAnymore = true;

			mMode = MODE_RESULT;

			Background.DrawableName = Game.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name;
			
			mStatus.SetResourceText("tie");
			
			mLastTime = 5;
			
			mCurrentPrice = ((App60SecPlatformPosition)PlatformPosition).currentRate.Value;
			doRate();
		}

		/// <summary>
		/// Seconds between the position's start and end, set at the end of FillFromPosition. It is
		/// both the divisor for the bar fill and the upper bound for the shown second.
		/// </summary>
		double mPositionTimeTotal;
		private int mCurrentSecond = int.MaxValue;

		/// <summary>
		/// The shown second is clamped to [0, total]. With a total of 60, a tick of 42.7 shows 42
		/// and a tick of 75 shows 60. A tick of -0.3 clamps to 0 but leaves the label alone because
		/// the raw tick is negative. The bar fill is tick/total clamped to 0..1, so 30 of 60 gives
		/// 0.5.
		/// </summary>
		public void Tick(double currentTick)
		{
			mPositionTickNow = currentTick;
			
			int tickSecond = (int)mPositionTickNow;
			tickSecond = Math.Max(Math.Min((int)mPositionTimeTotal,tickSecond),0);


			if (mMode == MODE_NORMAL)
			{
				mCurrentSecond = tickSecond;
				if (mPositionTickNow >= 0)
				{
					mStatus.Text = tickSecond.ToString();
				}
			}


			mCountDown.BlendFactor = Mathf.Clamp((float)(mPositionTickNow / mPositionTimeTotal), 0, 1);
			mCountDownRed.BlendFactor = mCountDown.BlendFactor;
		}


		protected override void Update()
		{
			base.Update ();


			if (CurrentAsset != null)
			{
				CurrentAsset.Update();
			}

			if (ParentList != null)
			{
				mCountDown.QuickClip = ParentList.Position;
				mCountDownRed.QuickClip = ParentList.Position;
			}

			// In normal mode the bar colour follows the background, which doRate turns red while
			// the position is losing. Validating and result modes hide both bars.
			if (mMode == MODE_NORMAL)
			{
				if (Background.DrawableName == Game.Resources.SpriteSheetCommon.Unity_List_Item_Position_Red.Name)
				{
					mCountDown.Visible = false;
					mCountDownRed.Visible = true;
				}
				else
				{
					mCountDown.Visible = true;
					mCountDownRed.Visible = false;
				}
			}
			else
			{
				mCountDown.Visible = false;
				mCountDownRed.Visible = false;
			}

			
			// base.Update has already run and sets Expired once the rule's end time passes. After
			// that, this block no longer polls.
			if ((PlatformPosition as App60SecPlatformPosition) != null && !Expired )
			{
				
				if (mPositionTickNow <= 0)
				{
					string positionStatus = Game.Model.SixtySecondGameModel.QueryPosition((App60SecPlatformPosition)PlatformPosition);
					
					// Only the part before the first comma is compared, so a status such as
					// "won,x" becomes "won".
					if (positionStatus.Contains(","))
					{
						positionStatus = positionStatus.Split(",".ToCharArray())[0];
					}
					
					// The mode checks make each transition run once. Once in result mode, later
					// "won", "lost" or "tie" polls change nothing.
					if (positionStatus == "Validating" && mMode != MODE_VALIDATING)
					{
						ValidatingMode();
					}
					if (positionStatus == "lost" && mMode != MODE_RESULT)
					{
						LooseMode();
					}
					if (positionStatus == "won" && mMode != MODE_RESULT)
					{
						WinMode();
					}
					if (positionStatus == "tie" && mMode != MODE_RESULT)
					{
						TieMode();
					}
					
					
					mLastTime -= Time.deltaTime;
					
					// The row expires and collapses only after a result has been visible for the 5
					// seconds set by the result modes.
					if (mMode == MODE_RESULT && mLastTime < 0 && !Expired )
					{
						Expired = true;
						if (ParentList != null)
						{
							IsCollapsed = true;
							ParentList.CollapseBack (this);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The base call refreshes the live rate, background and estimated payout. The payout text
		/// is rewritten only in normal mode, so a result's payout is not overwritten.
		/// </summary>
		protected override void doRate ()
		{
			base.doRate ();
			if (mMode == MODE_NORMAL)
			{
				if (mCurrentPrice == null)
				{
					mPayout.Text = "...";
				}
				else
				{
					mPayout.Text = Game.Model.FormatCurrency(Payout);
				}
			}
		}		
		

		/// <summary>
		/// Resets the row's state so a row can be refilled with another position. It returns early
		/// on an invalid position or a missing rule or asset, leaving the earlier labels in place;
		/// mInvestmentValue is already zero by then.
		/// </summary>
		public void FillFromPosition(App60SecPlatformPosition position)
		{
			mInvestmentValue = 0;

			if (!position.IsValid())
			{
				return;
			}
			
			mCurrentSecond = int.MaxValue;

			mMode = MODE_NORMAL;
			mDoNotChangeBgColorAnymore = false;
			mStatus.Text = string.Empty;
			mCurrentPrice = null;
			
			AppPlatfrom60SecRule option = Game.Model.GetOptionByOptionId(position.GameId, position.ruleId.Value.ToString()) as AppPlatfrom60SecRule;
			if (option == null)
			{
				return;
			}
			
			AppPlatformAssetData asset = Game.Model.GetAssetById(option.assetId.Value);
			if (option == null || asset == null)
			{
				return;
			}

			mLabelAssetName.SetResourceText(asset.name);
			
			AppGraphDataRequest r = new AppGraphDataRequest(option.GameId, asset, option, null, null);
			StartAsset(Game.Model.GraphDataModel.RequestStreamingGraphData(r));
			
			// PlatformPosition and mOption must be set before doRate runs, because the base doRate
			// passes the position to the game logic.
			PlatformPosition = position;
			mOption = option;
			
			mPositionId.Text = position.positionId.Value.ToString();
			// Three tail digits are used when the asset gives none.
			if (asset.tailDigits.HasValue)
			{
				mStrikeRate.TailDigits = asset.tailDigits.Value;
				mCurrentRate.TailDigits = asset.tailDigits.Value;
			}
			else
			{
				mStrikeRate.TailDigits = 3;
				mCurrentRate.TailDigits = 3;
			}
			mStrikeRate.SetCurrency(position.positionRate.Value, false);

			// Any value other than "put" shows the up arrow.
			if (position.position == "put")
			{
				mCallPut.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Arrow_Down.Name;
			}
			else
			{
				mCallPut.DrawableName = Game.Resources.SpriteSheetCommon.Unity_Layout_Binary_Positon_Arrow_UP.Name;
			}
			
			Alpha = 1;
			// Reads from the asset just started, so the stream request must have returned one.
			mCurrentPrice = CurrentAsset.CurrentRate;
			doRate();
			
			DateTime positionStartTime = GameCommon.UnixTimeStampToDateTime(position.startDateUnix.Value);
			string positionStartTimeString = Game.Model.Time.FormatDateTime((DateTime)positionStartTime, Game.Config.SplitSimpleDateWithSecondsFormat);
			mPositionTime.Text = positionStartTimeString;
			
			mInvestment.Text = Game.Model.FormatCurrency(mInvestmentValue = position.amount.Value);
			decimal positionPayout = (decimal)position.payout;

			mPositionPayout = positionPayout;

			
			Expired = false;
			
			mAssetIcon.DrawableName = Game.Model.GetAssetDrawable((int)asset.id.Value, 0, "assetIcon");
			
			
			// Reopens the row in its list, since an earlier use may have left it collapsed.
			if (ParentList != null)
			{
				ParentList.SetCollapseOpen(this);
			}
			
			doRate();

			// For a start of 12:00:00 and an end of 12:01:00 this gives 60.
			mPositionTimeTotal = (position.endDate.Value - position.startDate.Value).TotalSeconds;
		}
		
		protected override void DoubleupInnerProcedure(decimal? rate)
		{
		}
		
		protected override void RolloverInnerProcedure(decimal? rate)
		{
		}
		
		/// <summary>
		/// SellClick calls this only after confirming the rate is non-null.
		/// </summary>
		protected override void SellPositionInnerProcedure(decimal? rate)
		{
			Game.Model.SixtySecondGameModel.SellPosition(PlatformPosition, rate.Value);
		}

		protected override decimal Investment
		{
			get {return mInvestmentValue;}
		}
		
		
		
		/// <summary>
		/// Rates are ignored in result mode, so the closing rate set by the result modes stays on
		/// display.
		/// </summary>
		protected override void RateChange (object sender, GameAssetData.AssetChangeEventArgs args)
		{
			if (mMode == MODE_NORMAL || mMode == MODE_VALIDATING)
			{
				mCurrentPrice = args.Rate;
				doRate ();
			}

		}
		
		void SetButtonAlpha(GUIButton a, float alpha, bool enabled)
		{
			a.Alpha = alpha;
			a.Enabled = enabled;
		}
		
		void DisableAll()
		{
			SetButtonAlpha(mSell, 0.3f, false);
		}



		#region IScrollListCollapseable implementation
		/// <summary>
		/// The explicit interface members forward to the base class's public members.
		/// </summary>
		float IScrollListCollapseable.CollapseStart (bool open)
		{
			return CollapseStart (open);
		}
		
		void IScrollListCollapseable.CollapseEnd (bool open)
		{
			CollapseEnd (open);
		}
		
		object IScrollListCollapseable.CollapseData {
			get {
				return CollapseData;
			}
			set {
				CollapseData = value;
			}
		}
		
		decimal IPayoutInfo.Payout {
			get {
				return Payout;
			}
		}

		#endregion




	}
}
