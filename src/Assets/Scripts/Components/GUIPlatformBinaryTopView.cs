/*
 * Top bar of the binary screen with an investment input and an expiry combobox, both wired back to
 * the container: investment changes go to SetPrice, and combo picks that have an option id go to
 * SelectOption. SetOptions stores the option list, finds the earliest-expiring option and rebuilds
 * the combo, keeping the previous selection by id when it survives. Update watches that earliest
 * option and asks the container to refresh options about one second before it expires. The static
 * Instance points to the most recently constructed top view and backs GetContainerPlatformBinary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

namespace AssemblyCSharp
{
public class GUIPlatformBinaryTopView : GUIAbstractPlatformTopView, IMVCItem
{
	private GUICurrencyInput_Policy mCurrency;
	private GUICombobox mExpiry;

	IEnumerable<AppPlatformBinaryOption> mOptions;
	AppBinaryGame mGameLogic;
	
	AppPlatformBinaryOption mMinOption;

	public GUIContainerPlatformBinary BinaryContainer {get; private set;}

	public static GUIPlatformBinaryTopView Instance;

	/// <summary>
	/// Requires Instance to have been set by a constructed top view.
	/// </summary>
	public static GUIContainerPlatformBinary GetContainerPlatformBinary()
	{
		return Instance.BinaryContainer;
	}

	public GUIPlatformBinaryTopView (PrivotiaApplicationBase app,
		GUIContainerPlatformBinary binary) : 
			base(app, AppLayoutNames.Unity_Binary_Container_Top, AppLayoutNames.Unity_Binary_Container_Top, app.Resources.SpriteSheetCommon.Unity_Black_bg.Name)
	{
		DefaultMatcher = new GameRelativeDistanceMatcher(app.ResourceManager);
		// HH:mm is only the starting format; SetGameLogic replaces both formats with the game's
		// configured ones.
		mOptionFormat = "HH:mm";

		
		BinaryContainer = binary;
		
		AddChild(mCurrency = new GUICurrencyInput_Policy(AppLayoutNames.Unity_Layout_Currency_Input , 
			AppLayoutNames.Unity_Layout_Currency_Input_Flat, app));
		mCurrency.Alignment = TextAnchor.MiddleCenter;
		mCurrency.Caption.Alignment = TextAnchor.MiddleCenter;
		mCurrency.SetFontInfo(app.Resources.PlatformBinaryTopViewFont);
		mCurrency.ToogleFieldAsLabel(false);
		
		
		mExpiry = GUICombobox.CreateFlat(app, AppLayoutNames.Unity_Combo_Binary);
		
		mExpiry.InnerItem.Caption.Alignment = TextAnchor.MiddleCenter;
		mExpiry.InnerItem.Caption.WordWrap = true;
		mExpiry.InnerItem.Selected.SetFontInfo(app.Resources.PlatformBinaryTopViewFont);
		mExpiry.InnerItem.DropDownDrawable = app.Resources.SpriteSheetCommon.Unity_Button_Dropdown.Name;
		
		// The combo starts with no items until SetOptions supplies options.
		mExpiry.Items.SetItems(ListItemCreator.FromStrings(app, new string[]{}), false);
		
		mExpiry.ItemSelected += OptionSelected;
		mExpiry.InnerItem.Caption.SetResourceText("expiry");
		mCurrency.ValueChanged += CurrencyValueChange;
		mCurrency.Caption.SetResourceText("investment");
		mCurrency.Caption.WordWrap = true;

		
		AddChild(mExpiry);


		mSelectedOptionFormat = mOptionFormat;
		Instance = this;
	}

	
	public void Initialize()
	{
	}

	public void MakeLongTerm()
	{
		mExpiry.InnerItem.Selected.SetFontInfo(Game.Resources.PlatformLongTermTopViewFont);
	}
	
	
	private void CurrencyValueChange(object sender, EventArgs e)
	{
		BinaryContainer.SetPrice (mCurrency.Value);
	}
	
	
	private void OptionSelected(object sender, GameItemSelectedEventArgs e)
	{
		// A combo pick whose option has a null id changes nothing.
		var option = (AppPlatformBinaryOption)e.Item.Tag;
		if(option.id != null)
			BinaryContainer.SelectOption(0, option);
	}
	
	public void SetGameLogic(AppBinaryGame game)
	{
		mGameLogic = game;
		mCurrency.Policy = game.MoneyPolicy;
		mOptionFormat = Game.Config.GetOptionFormat(game.GameName);
		mSelectedOptionFormat = Game.Config.GetSelectedOptionFormat(game.GameName);
	}

	string mOptionFormat;
	string mSelectedOptionFormat;
	
	private void UpdateCombo()
	{
		if(mOptions == null)
		{
			mOptions = new AppPlatformBinaryOption[0];
		}
		
		// The selected option is captured before SetItems replaces the items, then matched by id
		// in the new list. If it is gone, or nothing was selected, the first option is chosen.
		var selectedItem = mExpiry.SelectedItem;
		
		AppPlatformBinaryOption selectedOption = null;
		if(selectedItem != null)
		{
			selectedOption = (AppPlatformBinaryOption)selectedItem.Tag;
		}
		
		mExpiry.Items.SetItems(ListItemCreator.FromBinaryOptions(Game, mOptions, mOptionFormat, mSelectedOptionFormat), true);
		
		if(selectedOption == null)
		{
			SelectFirst();
		}
		else
		{
			for(int i = 0; i < mExpiry.Items.Count; i++)
			{
				var item = mExpiry.Items.GetItem(i);
				var option = (AppPlatformBinaryOption)item.Tag;
				if(selectedOption.id == option.id)
				{
					mExpiry.SelectedIndex = i;
					return;
				}
			}
			
			SelectFirst();
		}
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(mMinOption != null)
		{
			// Clearing mMinOption first makes this fire once. The refresh can call SetOptions
			// again, which picks a new earliest option.
			if(Game.Model.Time.UtcNow > GameCommon.UnixTimeStampToDateTime(mMinOption.endDateTimestamp.Value) - TimeSpan.FromSeconds(1))
			{
				mMinOption = null;
				BinaryContainer.RefreshOptions();
			}
		}
	}
	
	
	
	public void SetMinOption()
	{
		var utcNow = Game.Model.Time.UtcNow;
		mMinOption = null;
		// Keeps the option with the earliest end. Later or equal end dates are skipped, so on a
		// tie the first one stays.
		foreach(var o in mOptions)
		{
			if(mMinOption != null)
			{
				if(o.endDate.Value >= GameCommon.UnixTimeStampToDateTime(mMinOption.endDateTimestamp.Value))
				continue;
			}
			
			mMinOption = o;
			
		}
	}

	public bool HasNext()
	{
		if(mOptions == null)
		{
			return false;
		}		
		

		var selected = BinaryContainer.SelectedOption;

		if(selected == null)
		{
			return false;
		}

		// If no option matches by id, index ends at the list length, so the lookup at index + 1
		// yields null. Example: with three options and the second selected, index is 1 and an
		// option exists at 2, so the result is true; with the third selected there is none.
		int index = 0;
		foreach(var opt in mOptions)
		{
			if(opt.id != null && selected.id != null)
			{
				if(opt.id.Value == selected.id.Value)
				{
					break;
				}
			}

			++index;
		}
				
		
		var next = mOptions.ElementAtOrDefault(index + 1);

		if(next != null)
		{
			return true;
		}
		return false;
	}

	public void SelectNext()
	{
		if(mOptions == null)
		{
			return;
		}
		
		var selected = BinaryContainer.SelectedOption;

		if(selected == null)
		{
			return;
		}

		int prevIndex = 0;
		foreach(var opt in mOptions)
		{
			if(opt.id != null && selected.id != null)
			{
				if(opt.id.Value == selected.id.Value)
				{
					break;
				}
			}
			++prevIndex;
		}
		
		var next = mOptions.ElementAtOrDefault(prevIndex + 1);
		if(next != null)
		{
			try
			{
				// Relies on the combo items being in mOptions order, as UpdateCombo builds them.
				// Any exception from the selection is logged, not thrown.
				mExpiry.SelectedIndex = prevIndex+ 1;
				BinaryContainer.SelectOption(0, next);

			}
			catch(System.Exception ex)
			{
				GameLogger.ErrorLog(ex.ToString());
			}
		}

	}
	
	public void SelectFirst()
	{

		// A null or empty list clears the container's selection instead.
		if(mOptions == null)
		{
			BinaryContainer.SelectOption(0, null);
			return;
		}

		var option = mOptions.FirstOrDefault();
		if(option == null)
		{
			BinaryContainer.SelectOption(0, null);
		}
		else
		{
			BinaryContainer.SelectOption(0, option);
			mExpiry.SelectedIndex = 0;
		}
	}
	

	public void SetOptions(IEnumerable<AppPlatformBinaryOption> options)
	{
		mOptions = options;
		SetMinOption();
		UpdateCombo();
	}
}
}
