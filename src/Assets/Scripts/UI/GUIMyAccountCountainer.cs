/*
 * Holds the My Account tabs and routes tab selection. The personal details tab is always built.
 * Funds and withdrawal tabs are added unless the config hides them, while the content list always
 * holds the personal details, deposit and withdrawal panels, in that order. Selecting funds or
 * withdrawal can lead to an external page, reached through an auth-key request or a direct URL,
 * instead of the in-app panel. The container opens on personal details, and any visibility change
 * resets the multi-select items.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class GUIMyAccountCountainer : GUIMultiselectContainer
	{

		public GUIMyAccountCountainer( PrivotiaApplicationBase app, string Name ) 
			:base( app, Name )
		{	
			// Selects and invokes the personal details tab at construction, so the container opens
			// on it.
			MultiSelect.SelectAndInvoke("personalDetails");
			OnVisibleChanged += HandleOnVisibleChanged;
		}
		
		void HandleOnVisibleChanged ()
		{
			// Runs on every visibility change, so reopening the container resets the tab buttons.
			ResetOnlyMultiSelectItems();
		}
		
		protected override IGUIMultiSelectItem[] CreateMultiSelectItems ()
		{
			GameFontInfo font = Game.Resources.MyAccountSelectionButtonFont;
            List<ButtonMultiSelectItem> buttons = new List<ButtonMultiSelectItem>();
            buttons.Add(new ButtonMultiSelectItem("personalDetails",
                Game.Resources.SpriteSheetCommon.Unity_Button_TAB_top_bottom.Name,
                Game.Resources.SpriteSheetCommon.Unity_Button_TAB_top_bottom_Active.Name, "personalDetails", font));
            string regulationStatus = Game.Model.Connection.RegulationStatus;
            string regStatus = string.Empty;
            try{
                regStatus = Game.Model.CustomerData.data.customers[0].regulation.AsDictionary()["customerData"].AsDictionary()["phase"].ToString();
            }catch(System.Exception){
            }
            // Tab ids "funds" and "withdrawal" are what ItemSelected matches on, and each tab is
            // built only when its Hide option is off.
            if(!Game.Config.HideDepositOption)
              buttons.Add(new ButtonMultiSelectItem("funds", 
              	Game.Resources.SpriteSheetCommon.Unity_Button_TAB_middle.Name, 
              	Game.Resources.SpriteSheetCommon.Unity_Button_TAB_middle_Active.Name, "depositFunds", font));
            if (!Game.Config.HideWithdrawalOption)
                  buttons.Add(new ButtonMultiSelectItem("withdrawal", 
                      	Game.Resources.SpriteSheetCommon.Unity_Button_TAB_middle.Name, 
                      	Game.Resources.SpriteSheetCommon.Unity_Button_TAB_middle_Active.Name, "MyAccountWithdrawalRequest", font, true));
			return buttons.ToArray();
		}
		
		protected override void ItemSelected (MultiSelectItemSelectedEventArgs e)
		{
			if(e.Id == "funds" && !Game.Config.HideDepositOption)
			{
			
				// Without the creditCard deposit type, the auto-login redirect comes first (an
				// auth-key request), then the plain redirect URL opened by OpenURL. A URL of null,
				// "-" or empty counts as unset. For example, auto-login "-" with the plain URL set
				// opens the plain URL. With the creditCard type the in-app deposit panel is shown.
				if(!Game.Config.HasDepositType("creditCard") && Game.Config.DepositRedirectAutoLoginURL != null 
                    && Game.Config.DepositRedirectAutoLoginURL != "-" && Game.Config.DepositRedirectAutoLoginURL != string.Empty)
				{
				  	Game.Model.Connection.GetAuthKeyRequestForDeposit();
                }
				else if(!Game.Config.HasDepositType("creditCard") && Game.Config.UnsecureDepositeRedirect != null 
                    && Game.Config.UnsecureDepositeRedirect != "-" && Game.Config.UnsecureDepositeRedirect != string.Empty)
				{
				  	Application.OpenURL(Game.Config.UnsecureDepositeRedirect);
                }
				else if(Game.Config.HasDepositType("creditCard"))
				{
					base.ItemSelected(e);
				}
			}else if(e.Id == "withdrawal" && !Game.Config.HideWithdrawalOption)
			{
				// Same unset rule and precedence as for funds, but with both withdrawal URLs unset
				// the in-app withdrawal panel is shown.
				if(Game.Config.WithdrawalRedirectAutoLoginURL != null 
                    && Game.Config.WithdrawalRedirectAutoLoginURL != "-" && Game.Config.WithdrawalRedirectAutoLoginURL != string.Empty)
				{
				  	Game.Model.Connection.GetAuthKeyRequestForWithdrawal();
                }
				else if(Game.Config.WithdrawalRedirect != null 
                    && Game.Config.WithdrawalRedirect != "-" && Game.Config.WithdrawalRedirect != string.Empty)
				{
				  	Application.OpenURL(Game.Config.WithdrawalRedirect);
                }
				else{
                    base.ItemSelected(e);
                }
			}else if(e.Id == "personalDetails")
			{
				base.ItemSelected(e);
			}
		}
	
	
		
	

		protected override GUIComponent[] CreateMultiSelectComponents ()
		{
			// One matcher instance is shared by all three panels.
			IGameLayoutScreenMatcher deskMatcher = new AppDeskMatcher(
				new GameCustomAnchorMatcher(new Vector2(0, 0), true),
				new GameCustomAnchorMatcher(new Vector2(0, 0), true),
				new GameCustomAnchorMatcher(new Vector2(1, 1)),
				new GameCustomAnchorMatcher(new Vector2(1, 1)));
			// The panel order matches the tab order: personal details, deposit funds, withdrawal.
			GUIComponent[] items = new GUIComponent[]{new GUIPersonalDetailsContainer(Game),
																								new GUIDepositeFunds(Game),
                                                                                                new GUIWithdrawalContainer(Game)
																								};
			foreach(GUIComponent gc in items)
			{
				if(gc != null)
					gc.OverrideMatcher = deskMatcher;
			}
			return items;
		}
	}
}
