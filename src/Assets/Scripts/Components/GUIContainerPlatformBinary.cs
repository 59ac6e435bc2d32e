/*
 * Hosts a binary option screen made of a top view for investment and expiry, a side container with
 * call and put buttons, a countdown timer and a strategy calculator. Selecting an asset clears the
 * option, reloads the options the game's filter allows for that asset, and lets the top view pick
 * the first. That pick comes back through OnOptionSelected into mOption and the side container.
 * The top view also pushes the investment into mPrice, and a call or put press turns mOption,
 * mPrice and asset 0 into a take-position request for the game. Each frame, Update derives timer
 * and calculator visibility from the option's expiry.
 */
using System.Linq;
using System;
using UnityEngine;

namespace AssemblyCSharp
{
public class GUIContainerPlatformBinary : GUISplitPlatformContainer
{
	protected GUIBinarySideContainerBase mSideContainer {get; private set;}
	
	public GUIPlatformBinaryTopView TopView { get; private set;}

	private AppBinaryGame mBinaryGame;
	private AppPlatformBinaryOption mOption;
	/// <summary>
	/// Static, so it holds the option of the last graph request shown by any instance. Update reads
	/// it to decide on the calculator.
	/// </summary>
	public static AppPlatformBinaryOption ShownOption {get; private set;}
	
	public AppPlatformBinaryOption SelectedOption
	{
		get {return mOption;}
	}

	public GUIContainerPlatformBinary(PrivotiaApplicationBase app, string name, AppBinaryGame binaryGame) : 
			base(app, name, AppLayoutNames.Unity_Container_Binary, 1)
	{
		mBinaryGame = binaryGame;
		
		AddChild(mSideContainer = CreateSideContainer(app));
		AddChild(mTimer = new GUITimerLayout(app, AppLayoutNames.Unity_Binary_Label_Time_Remaining));
		mTimer.Visible = false;
		// TopView is set only by CreateTopView, so that override must already have run by this
		// point.
		TopView.SetGameLogic(mBinaryGame);
		
		mSideContainer.OnCallPress += CallPress;
		mSideContainer.OnPutPress += PutPress;
		
		mSideContainer.NextOption.OnClick += NextOptionClick;

		
		AddChild(mCalculator = new GUICalculatorContainer(app, AppLayoutNames.Unity_Strategy));
		mCalculator.OnCallClick += HandleOnCalculatorCallClick;
		mCalculator.OnPutClick += HandleOnCalculatorPutClick;
		mCalculator.Visible = false;
	}

	/// <summary>
	/// Calculator buttons act like the side container's own call and put presses, then raise the
	/// model's pre-procedure.
	/// </summary>
	private void HandleOnCalculatorCallClick()
	{
		mSideContainer.CallPress();
		Game.Model.RaiseCallPutClickPreProcedure();
	}
	private void HandleOnCalculatorPutClick()
	{
		mSideContainer.PutPress();
		Game.Model.RaiseCallPutClickPreProcedure();
	}


	public bool HasNextOption()
	{

		return TopView.HasNext();
	}

	private void NextOptionClick ()
	{
		TopView.SelectNext();
	}
	
	protected virtual GUIBinarySideContainerBase CreateSideContainer(PrivotiaApplicationBase app)
	{
		return new GUIBinaryPlatformSideContainer(app, this);
	}
	
	
	public override string PlatfromName
	{
		get { return "binary";	}
	}
	
	
	/// <summary>
	/// Ignores the press unless an option is selected, a price has been set (mPrice starts at -1),
	/// the game accepts the price and asset 0 exists.
	/// </summary>
	private void CallPress(object sender, EventArgs args)
	{
		if(mOption == null)
		{
			return;
		}
		
		if(mPrice < 0)
		{
			return;
		}
		
		if(!mBinaryGame.ValidatePrice(mPrice))
		{
			return;
		}
		var data = GetAsset(0);
		if(data == null)
		{
			return;
		}
		AppTakePositionData takeData = new AppTakePositionData(mBinaryGame.GameName, 
			mOption, data, mPrice, GamePositionDirection.Call);
		mBinaryGame.StartTakePositionLogic(takeData);
	}
	
	/// <summary>
	/// Same checks as CallPress; only the direction differs.
	/// </summary>
	private void PutPress(object sender, EventArgs args)
	{
		if(mOption == null)
		{
			return;
		}
		
		if(mPrice < 0)
		{
			return;
		}
		
		if(!mBinaryGame.ValidatePrice(mPrice))
		{
			return;
		}
		
		var data = GetAsset(0);
		if(data == null)
		{
			return;
		}
		
		AppTakePositionData takeData = new AppTakePositionData(mBinaryGame.GameName, 
			mOption, data, mPrice, GamePositionDirection.Put);
		mBinaryGame.StartTakePositionLogic(takeData);
	}
	
	private decimal mPrice = -1;
	/// <summary>
	/// Called by the top view when the investment changes. The side container is updated before the
	/// stored price.
	/// </summary>
	public void SetPrice(decimal price)
	{
		mSideContainer.SelectPrice(price);
		mPrice = price;
	}
	
	protected override GUIAbstractPlatformTopView CreateTopView ()
	{
		TopView = new GUIPlatformBinaryTopView(Game, this);

		GUIPlatformBinaryTopView.Instance = TopView;

		TopView.OverrideMatcher = 
			new AppDeskMatcher(new GameCustomAnchorMatcher(new Vector2(0f, 0f)), 
			                   new GameCustomAnchorMatcher(new Vector2(0f, 0f)), 
			                   new GameCustomAnchorMatcher(new Vector2(1f, 1f)), 
			                   new GameCustomAnchorMatcher(new Vector2(1f, 1f)));
		
		return TopView;
	}
	
	protected override GUIAbstractPlatformGraphView CreateGraphView()
	{
		var graph = new GUIBinaryPlatformGraphView(Game);
		graph.OverrideMatcher = new AppDeskMatcher(new GameCustomAnchorMatcher(new Vector2(0f, 0f)),
						new GameCustomAnchorMatcher(new Vector2(0f, 0f)), new GameCustomAnchorMatcher(new Vector2(1f, 1f)),  
						new GameCustomAnchorMatcher(new Vector2(1f, 1f)));
		return graph;
	}
	
	/// <summary>
	/// Order matters: the option is cleared before the list reloads, so SelectFirst picks from the
	/// new asset's options.
	/// </summary>
	protected override void OnAssetSelected(int index, AppPlatformAssetData asset)
	{
		SelectOption(0, null);
		RefreshOptions();
		TopView.SelectFirst();
	}

	public void RefreshOptions()
	{
		var asset = GetAsset(0);
		if(asset == null)
		{
			return;
		}
		var model = mBinaryGame;
		if(asset.id.HasValue)
		{
			// Only assets with an id get options. The current option is dropped when Contains does
			// not find it in the new list.
			var opts = model.OptionFilter.AssetAvailableOptions((int)asset.id.Value).Cast<AppPlatformBinaryOption>() ;

			if(mOption != null)
			{
				if(!opts.Contains(mOption))
				{
					SelectOption(0, null);
				}
			}
			
			TopView.SetOptions(opts);
		}
	}
	

	private GUITimerLayout mTimer;
	private GUICalculatorContainer mCalculator;
	
	protected void ShowGraph(int index)
	{
		var asset = GetAsset(index);
		var data = GetGraphDataRequest(index);
		GameLogger.DebugLog("asset changed - request");
		if(data == null)
		{
			return;
		}
		
		// Defaults of 5 tail digits and 0 pip digits apply when the asset is null or lacks the
		// value.
		int tailDigits = 5;
		int pipTailDigits = 0;
		if(asset != null)
		{
			if(asset.tailDigits.HasValue)
				tailDigits = asset.tailDigits.Value;
			if(asset.pipTailDigits.HasValue)
				pipTailDigits = asset.pipTailDigits.Value;
		}
		
		var stream = GetStreamingAsset(index);
		mSideContainer.SetAsset(asset, stream, tailDigits, pipTailDigits);
		GraphView.SetAsset(data);
		
		ShownOption = data.Option as AppPlatformBinaryOption;
	}

	protected override void OnStreamingAssetChanged (int index)
	{
		ShowGraph(index);
	}

	protected override void Update()
	{
		base.Update();
		if(mOption != null)
		{
			var utcNow = Game.Model.Time.UtcNow;


			// All three option values must be set. Example: expiry 12:00, noPositionTime 2 and
			// lastPositionTime 10 give a window from 11:50 to 11:58. At 11:53 the timer starts at
			// 5 minutes of an 8-minute span, and OnOptionSelected hides it again.
			TimeSpan noPositionForInterval = TimeSpan.FromMinutes(mOption.noPositionTime.Value);
			TimeSpan lastPositionInterval = TimeSpan.FromMinutes(mOption.lastPositionTime.Value);

			var expireDate = GameCommon.UnixTimeStampToDateTime(mOption.endDateTimestamp.Value);
            var noPositionForDate = expireDate - noPositionForInterval;
			var lastPositionDate = expireDate - lastPositionInterval;

			if(mTimer.Visible == false &&  utcNow < noPositionForDate && utcNow > lastPositionDate)
			{
				mTimer.Visible = true;
				mTimer.StartCountdown(noPositionForDate - utcNow, noPositionForDate - lastPositionDate);
			}
			
			// Uses the static ShownOption from the graph, not mOption. The calculator shows only
			// for an optionLength below 86400, and only before the no-position date.
			bool hasCalc = ShownOption.optionLength.Value < 86400;
			
			if(hasCalc)
			{
				if(utcNow < noPositionForDate)
				{
					mCalculator.Visible = true;
				}
				else
				{
					mCalculator.Visible = false;
				}
			}
			else
			{
				mCalculator.Visible = false;
			}
		}
	}
	
	public override void RefreshData()
	{
		base.RefreshData();
	}
	
	/// <summary>
	/// Exit and SelectNone both drop the option and clear the graph, so presses do nothing until an
	/// option is selected again.
	/// </summary>
	protected override void OnExit()
	{
		base.OnExit();
		mOption = null;
		GraphView.SetAsset(null);
	}
	
	/// <summary>
	/// Hiding the timer and closing the calculator resets per-option state. Update shows the timer
	/// again if the new option is inside its window.
	/// </summary>
	protected override void OnOptionSelected (int index, AppPlatformOptionBase option)
	{
		mTimer.Visible = false;
		mOption = (AppPlatformBinaryOption)option;
		mSideContainer.SelectOption(mOption, null);
		mCalculator.Close();

	}
	

	protected override void OnAssetChanged (int index)
	{
	}
	

	public override void SelectNone()
	{
		base.SelectNone();
		
		mOption = null;
		GraphView.SetAsset(null);
	}

}
}
