/*
 * Declares two serializable holders of GameTextureSet fields, one field per named sprite, and a
 * parser that turns an RSS or Atom XML string into an AppSyndicationDocument. The holders carry no
 * logic; because they are [Serializable] classes with public fields, Unity stores each field under
 * its field name. ParseDocument loads the XML and builds an AppSyndicationStory from every item
 * and entry element through CreateStory. It then reads the first channel or feed element for the
 * source title and image. Every lookup goes through TryGetValue or TryGetElement, which accept
 * only direct children of the element given, so nested values are not mistaken for the parent's
 * own. Missing elements produce null, empty-string or default values, while malformed XML makes
 * LoadXml throw an exception that this code does not catch.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using static AssemblyCSharp.GameResources;

namespace AssemblyCSharp
{
	/// <summary>
	/// Holds 257 GameTextureSet fields and nothing else. Unity serializes the public fields of a
	/// [Serializable] class by field name, so renaming or removing one of these loses whatever
	/// value was stored for it in existing serialized data.
	/// </summary>
	[System.Serializable]
	public class Sprite_spritesheet: ParsableResource{
		public GameTextureSet Unity_Image_Slash;
		public GameTextureSet Unity_Status_Indicator_Pip;
		public GameTextureSet Unity_Status_Indacator;
		public GameTextureSet Unity_Forex_Btn_Green;
		public GameTextureSet Unity_Forex_Btn_Red;
		public GameTextureSet Unity_Forex_Buy_Icon;
		public GameTextureSet Unity_Forex_Sell_Icon;
		public GameTextureSet Unity_Calendar_Green;
		public GameTextureSet Unity_Calendar_Gray;
		public GameTextureSet Unity_Calendar_Red;
		public GameTextureSet Unity_FAQ_Search;
		public GameTextureSet Unity_Underline;
		public GameTextureSet Unity_FAQ_BG;
		public GameTextureSet Unity_FAQ_arrow;
		public GameTextureSet Unity_Loader_Round;
		public GameTextureSet Unity_Loading_Round_small;
		public GameTextureSet Unity_Refresh_captcha;
		public GameTextureSet Unity_Open_account_Radio_Full;
		public GameTextureSet Unity_Open_account_check_Full;
		public GameTextureSet Unity_Open_account_check_empty;
		public GameTextureSet Unity_Open_account_Radio_Empty;
		public GameTextureSet Unity_Icon_Binary_Small;
		public GameTextureSet Unity_Icon_Sec_Small;
		public GameTextureSet Unity_Icon_OneTouch_Small;
		public GameTextureSet Unity_Icon_Pairs_Small;
		public GameTextureSet Unity_Icon_Binary_Small_Active;
		public GameTextureSet Unity_Icon_Sec_Small_Active;
		public GameTextureSet Unity_Icon_OneTouch_Small_Active;
		public GameTextureSet Unity_Icon_Pairs_Small_Active;
		public GameTextureSet Unity_Flag_Arrow;
		public GameTextureSet Unity_Candle_Green;
		public GameTextureSet Unity_Candle_Red;
		public GameTextureSet Unity_Popup_Shade;
		public GameTextureSet Unity_Open_Account_Sep;
		public GameTextureSet Unity_Graph_Pips;
		public GameTextureSet Unity_Expired_Position_Frame;
		public GameTextureSet Unity_Image_Calendar;
		public GameTextureSet Unity_Myaccount_Layout;
		public GameTextureSet Unity_Myaccount_Layout_small;
		public GameTextureSet Unity_Notification_icon;
		public GameTextureSet Unity_Image_Collapse_Arrow;
		public GameTextureSet Unity_Image_Collapse_Arrow_down;
		public GameTextureSet Unity_Layout_60sec_Counted_Red;
		public GameTextureSet Unity_Layout_60sec_Counted_Green;
		public GameTextureSet Unity_Image_CVV;
		public GameTextureSet Unity_Loader_Full;
		public GameTextureSet Unity_Loader_Empty;
		public GameTextureSet Unity_Loader_Gradient;
		public GameTextureSet Unity_Button_Nextoption;
		public GameTextureSet Unity_Image_Info_BG;
		public GameTextureSet Unity_Image_ProgressBar;
		public GameTextureSet Unity_Image_Refresh;
		public GameTextureSet Unity_Image_IconPlus;
		public GameTextureSet Unity_Image_IconX_Blue;
		public GameTextureSet Unity_Image_IconX_Calendar;
		public GameTextureSet Unity_Image_IconX;
		public GameTextureSet Unity_Image_Error_Bg;
		public GameTextureSet Unity_Button_Arrow_down;
		public GameTextureSet Unity_Image_CreditCard;
		public GameTextureSet Unity_Image_CreditCard_Diners;
		public GameTextureSet Unity_Image_CreditCard_visa;
		public GameTextureSet Unity_Image_CreditCard_maestro;
		public GameTextureSet Unity_Image_CreditCard_bleue;
		public GameTextureSet Unity_Image_CreditCard_american;
		public GameTextureSet Unity_Layout_Expendable_Line;
		public GameTextureSet Unity_Layout_Expendable_Line_closed;
		public GameTextureSet Unity_Button_Arrow_side;
		public GameTextureSet Unity_Button_TAB_top_bottom_Active;
		public GameTextureSet Unity_Button_TAB_middle_Active;
		public GameTextureSet Unity_Button_TAB_top_bottom;
		public GameTextureSet Unity_Button_TAB_bottom_Active;
		public GameTextureSet Unity_Button_TAB_bottom;
		public GameTextureSet Unity_Button_TAB_middle;
		public GameTextureSet Unity_Market_Arrow_Left;
		public GameTextureSet Unity_Market_Arrow_Right;
		public GameTextureSet Unity_Dropdown_Arrows;
		public GameTextureSet Unity_OpenPosition_Hor_Separator;
		public GameTextureSet Unity_Graph_Line;
		public GameTextureSet Unity_Traders_Choise_Pointer;
		public GameTextureSet Unity_Image_Sep;
		public GameTextureSet Unity_Image_Sep_Banking;
		public GameTextureSet Unity_Image_Transaction;
		public GameTextureSet Unity_OpenPosition_Ver_Separator;
		public GameTextureSet Unity_Button_Candles_Active;
		public GameTextureSet Unity_Position_Tab_Active;
		public GameTextureSet Unity_Menu;
		public GameTextureSet Unity_Sep;
		public GameTextureSet Unity_Layout_Positon_Sell;
		public GameTextureSet Unity_Layout_Positon_Double;
		public GameTextureSet Unity_Layout_60sec_Counted_Bg;
		public GameTextureSet Unity_Layout_Positon_RollOver;
		public GameTextureSet Unity_Layout_Positon_Sell_GREY;
		public GameTextureSet Unity_Layout_Positon_Double_GREY;
		public GameTextureSet Unity_Layout_Positon_RollOver_GREY;
		public GameTextureSet Unity_Layout_Positon_Sell_NOBG;
		public GameTextureSet Unity_List_Item_Position_Active;
		public GameTextureSet Unity_List_Item_Position;
		public GameTextureSet Unity_List_Item_Position_Red;
		public GameTextureSet Unity_List_Item_Position_Green;
		public GameTextureSet Unity_List_Item_Position_Red_Solid;
		public GameTextureSet Unity_List_Item_Position_Green_Solid;
		public GameTextureSet Unity_Layout_Positon_Double_NOBG;
		public GameTextureSet Unity_Layout_Positon_RollOver_NOBG;
		public GameTextureSet Unity_Btm_BTN_Deposit;
		public GameTextureSet Unity_Btm_UserPic;
		public GameTextureSet Unity_Layout_Binary_Positon_Detailed;
		public GameTextureSet Unity_Btm_MoneyPic;
		public GameTextureSet Unity_Btm_On;
		public GameTextureSet Unity_Btm_Off;
		public GameTextureSet Unity_Layout_Binary_Positon_Arrow_UP;
		public GameTextureSet Unity_Image_X;
		public GameTextureSet Unity_Strategy_X;
		public GameTextureSet Unity_Image_V;
		public GameTextureSet Unity_Layout_Binary_Positon_Arrow_Down;
		public GameTextureSet Unity_Position_Tab;
		public GameTextureSet Unity_Position_Tab_Active_Middle;
		public GameTextureSet Unity_Position_Tab_Middle;
		public GameTextureSet Unity_Button_TAB_top_bottom_Active_small;
		public GameTextureSet Unity_Button_TAB_middle_Active_small;
		public GameTextureSet Unity_Button_TAB_top_bottom_small;
		public GameTextureSet Unity_Button_TAB_middle_small;
		public GameTextureSet Unity_Position_Tab_small;
		public GameTextureSet Unity_Position_Tab_Middle_small;
		public GameTextureSet Unity_Graph_Dash;
		public GameTextureSet Unity_Graph_Dash_ver;
		public GameTextureSet Unity_Popup_Top;
		public GameTextureSet Unity_PopupBIG_Top;
		public GameTextureSet Unity_PopupBIG_middle;
		public GameTextureSet Unity_PopupBIG_bottom;
		public GameTextureSet Unity_PopupBIG_Top_small;
		public GameTextureSet Unity_PopupBIG_middle_small;
		public GameTextureSet Unity_PopupBIG_bottom_small;
		public GameTextureSet Unity_Graph_grid;
		public GameTextureSet Unity_Graph_grid_white;
		public GameTextureSet Unity_Popup_bottom;
		public GameTextureSet Unity_Popup_Top_small;
		public GameTextureSet Unity_Popup_bottom_small;
		public GameTextureSet Unity_Button_Graph;
		public GameTextureSet Unity_Label_Rate_Up;
		public GameTextureSet Unity_Label_Rate_Grey;
		public GameTextureSet Unity_Label_Rate_Down;
		public GameTextureSet Unity_Scroller;
		public GameTextureSet Unity_Button_Binary;
		public GameTextureSet Unity_Button_60sec;
		public GameTextureSet Unity_Button_Pairs;
		public GameTextureSet Unity_Button_Candles;
		public GameTextureSet Unity_Button_Graph_Active;
		public GameTextureSet Unity_Button_One_Touch;
		public GameTextureSet Unity_Button_LongT;
		public GameTextureSet Unity_Image_FieldBG_Sharp;
		public GameTextureSet Unity_Image_FieldBG;
		public GameTextureSet Unity_Image_Dropdown_BG;
		public GameTextureSet Unity_Button_Forex;
		public GameTextureSet Unity_Button_Ladder;
		public GameTextureSet Unity_Button_Binary_Active;
		public GameTextureSet Unity_Button_60sec_Active;
		public GameTextureSet Unity_Button_Pairs_Active;
		public GameTextureSet Unity_Button_One_Touch_Active;
		public GameTextureSet Unity_Button_LongT_Active;
		public GameTextureSet Unity_Button_Forex_Active;
		public GameTextureSet Unity_Button_Ladder_Active;
		public GameTextureSet Unity_Button_Trade;
		public GameTextureSet Unity_Button_MyAssets;
		public GameTextureSet Unity_Button_Positions;
		public GameTextureSet Unity_Button_Assets;
		public GameTextureSet Unity_Button_Banking;
		public GameTextureSet Unity_Button_MyAccount;
		public GameTextureSet Unity_Button_Exit;
		public GameTextureSet Unity_Button_Trade_Active;
		public GameTextureSet Unity_Button_MyAssets_Active;
		public GameTextureSet Unity_Button_Positions_Active;
		public GameTextureSet Unity_Button_Assets_Active;
		public GameTextureSet Unity_News_Caption;
		public GameTextureSet Unity_Traders_Choise_Graph;
		public GameTextureSet Unity_Traders_Choise_Graph_Green;
		public GameTextureSet Unity_Button_Banking_Active;
		public GameTextureSet Unity_Button_MyAccount_Active;
		public GameTextureSet Unity_Button_Exit_Active;
		public GameTextureSet Unity_Multiselect_Top_Bg;
		public GameTextureSet Unity_Multiselect_Side_Bg;
		public GameTextureSet Unity_Button_Dropdown;
		public GameTextureSet Unity_Button_DropdownNObg;
		public GameTextureSet Unity_Button_Minus;
		public GameTextureSet Unity_Button_60sec_Inactive;
		public GameTextureSet Unity_Button_60sec_Selected;
		public GameTextureSet Unity_Button_Plus;
		/// <summary>
		/// Unlike the fields around it, this one has no Unity_ prefix; Sprite_spritesheet1 declares
		/// a field of the same name.
		/// </summary>
		public GameTextureSet Layout;
		public GameTextureSet Unity_Label_Call;
		public GameTextureSet Unity_Btn_Put;
		public GameTextureSet Unity_Label_Call_MO;
		public GameTextureSet Unity_Btn_Put_MO;
		public GameTextureSet Unity_Btn_Put_arrow_big;
		public GameTextureSet Unity_Btn_Call_arrow_big;
		public GameTextureSet Unity_Ladder_Box_Blue_bg;
		public GameTextureSet Unity_Ladder_Box_bg;
		public GameTextureSet Unity_Check_Favorite;
		public GameTextureSet Unity_Check_Favorite_Active;
		public GameTextureSet Unity_Black_bg;
		public GameTextureSet Unity_Green_AssetArrow;
		public GameTextureSet Unity_Red_AssetArrow;
		public GameTextureSet Unity_Grey_AssetArrow;
		public GameTextureSet Unity_White_AssetArrow;
		public GameTextureSet Unity_Field_Highlighted;
		public GameTextureSet Unity_Icon_Edit;
		public GameTextureSet Unity_Field_Regular;
		public GameTextureSet Unity_Image_Error;
		public GameTextureSet Unity_Button_OK;
		public GameTextureSet Unity_Button_Cancel;
		public GameTextureSet Unity_Popup_BG;
		public GameTextureSet Unity_Popup_BG_Big;
		public GameTextureSet Unity_Popup_BG_Big_white;
		public GameTextureSet Unity_Image_Popup_Ver_Sep;
		public GameTextureSet Unity_Image_Popup_Hor_Sep;
		public GameTextureSet Unity_Image_OpenAccount_Field;
		public GameTextureSet Unity_Image_OpenAccount_Field_error;
		public GameTextureSet Unity_Timer_Red;
		public GameTextureSet Unity_Timer_Grey;
		public GameTextureSet Unity_Button_Help;
		public GameTextureSet Unity_Graph_grid_Vertical;
		public GameTextureSet Unity_Graph_grid_Vertical_white;
		public GameTextureSet Unity_Graph_Big_Grid_Vert;
		public GameTextureSet Unity_Graph_Big_Grid_Hor;
		public GameTextureSet Unity_Graph_Background;
		public GameTextureSet Unity_Asset_Index_Filler;
		public GameTextureSet Unity_Traders_Choice_CALL;
		public GameTextureSet Unity_Traders_Choice_PUT;
		public GameTextureSet Unity_Graph_Gradient;
		public GameTextureSet Unity_Collapse_BG;
		public GameTextureSet Unity_White_bg;
		public GameTextureSet Unity_Collapse_BG_white;
		public GameTextureSet Unity_Forex_Bg;
		public GameTextureSet Unity_Forex_Graph_Indicator_Top;
		public GameTextureSet Unity_Forex_Graph_Indicator_Bottom;
		public GameTextureSet Unity_Forex_Graph_Indicator_Top_Red;
		public GameTextureSet Unity_Forex_Graph_Indicator_Bottom_Red;
		public GameTextureSet Unity_Graph_Rate_Marker;
		public GameTextureSet Unity_strategy_Loader_Img;
		public GameTextureSet Unity_Strategy_BGimage;
		public GameTextureSet Unity_Strategy_Icon;
		public GameTextureSet Unity_Strategy_Icon_img;
		public GameTextureSet Unity_strategy_menu1;
		public GameTextureSet Unity_Strategy_Icon_img1;
		public GameTextureSet Unity_Strategy_Icon_img2;
		public GameTextureSet Unity_Strategy_Progress_bg;
		public GameTextureSet Unity_Strategy_Progress_bg_right;
		public GameTextureSet Unity_Strategy_Put_btn;
		public GameTextureSet Unity_Strategy_Call_btn;
		public GameTextureSet Unity_Strategy_Arrow_img;
		public GameTextureSet Unity_Go_Back_Folder_icon;
		public GameTextureSet Unity_Scroller_Document_Icon;
		public GameTextureSet Unity_Scroller_Folder_Icon;
		public GameTextureSet Unity_StrategyTimer_bg_green;
		public GameTextureSet Unity_StrategyTimer_bg_red;
		public GameTextureSet Unity_Button_GraphBar_Active;
		public GameTextureSet Unity_Button_GraphBar;
		public GameTextureSet Unity_Strategy_ProgressBar;
		public GameTextureSet Unity_white_V;

	}


	/// <summary>
	/// A second holder with 170 GameTextureSet fields. Most of its names repeat fields of
	/// Sprite_spritesheet, but the two types are unrelated apart from ParsableResource, so a value
	/// set on one is not visible through the other. It declares Unity_Loading_Round where the first
	/// type has Unity_Loader_Round. It has none of the strategy sprites, the credit-card variants
	/// or Unity_Image_IconX_Calendar.
	/// </summary>
	[System.Serializable]
	public class Sprite_spritesheet1: ParsableResource{
		public GameTextureSet Unity_Candle_Green;
		public GameTextureSet Unity_Candle_Red;
		public GameTextureSet Unity_Popup_Shade;
		public GameTextureSet Unity_Open_Account_Sep;
		public GameTextureSet Unity_Graph_Pips;
		public GameTextureSet Unity_Expired_Position_Frame;
		public GameTextureSet Unity_Loading_Round;
		public GameTextureSet Unity_Loading_Round_small;
		public GameTextureSet Unity_Image_Calendar;
		public GameTextureSet Unity_Myaccount_Layout;
		public GameTextureSet Unity_Myaccount_Layout_small;
		public GameTextureSet Unity_Notification_icon;
		public GameTextureSet Unity_Image_Collapse_Arrow;
		public GameTextureSet Unity_Image_Collapse_Arrow_down;
		public GameTextureSet Unity_Layout_60sec_Counted_Red;
		public GameTextureSet Unity_Layout_60sec_Counted_Green;
		public GameTextureSet Unity_Image_CVV;
		public GameTextureSet Unity_Button_Nextoption;
		public GameTextureSet Unity_Image_Info_BG;
		public GameTextureSet Unity_Image_ProgressBar;
		public GameTextureSet Unity_Image_Refresh;
		public GameTextureSet Unity_Image_IconPlus;
		public GameTextureSet Unity_Image_IconX_Blue;
		public GameTextureSet Unity_Image_IconX;
		public GameTextureSet Unity_Image_Error_Bg;
		public GameTextureSet Unity_Button_Arrow_down;
		public GameTextureSet Unity_Image_CreditCard;
		public GameTextureSet Unity_Layout_Expendable_Line;
		public GameTextureSet Unity_Layout_Expendable_Line_closed;
		public GameTextureSet Unity_Button_Arrow_side;
		public GameTextureSet Unity_Button_TAB_top_bottom_Active;
		public GameTextureSet Unity_Button_TAB_middle_Active;
		public GameTextureSet Unity_Button_TAB_top_bottom;
		public GameTextureSet Unity_Button_TAB_middle;
		public GameTextureSet Unity_Market_Arrow_Left;
		public GameTextureSet Unity_Market_Arrow_Right;
		public GameTextureSet Unity_Dropdown_Arrows;
		public GameTextureSet Unity_OpenPosition_Hor_Separator;
		public GameTextureSet Unity_Graph_Line;
		public GameTextureSet Unity_Traders_Choise_Pointer;
		public GameTextureSet Unity_Image_Sep;
		public GameTextureSet Unity_Image_Sep_Banking;
		public GameTextureSet Unity_Image_Transaction;
		public GameTextureSet Unity_OpenPosition_Ver_Separator;
		public GameTextureSet Unity_Button_Candles_Active;
		public GameTextureSet Unity_Position_Tab_Active;
		public GameTextureSet Unity_Menu;
		public GameTextureSet Unity_Sep;
		public GameTextureSet Unity_Layout_Positon_Sell;
		public GameTextureSet Unity_Layout_Positon_Double;
		public GameTextureSet Unity_Layout_60sec_Counted_Bg;
		public GameTextureSet Unity_Layout_Positon_RollOver;
		public GameTextureSet Unity_Layout_Positon_Sell_GREY;
		public GameTextureSet Unity_Layout_Positon_Double_GREY;
		public GameTextureSet Unity_Layout_Positon_RollOver_GREY;
		public GameTextureSet Unity_Layout_Positon_Sell_NOBG;
		public GameTextureSet Unity_List_Item_Position_Active;
		public GameTextureSet Unity_List_Item_Position;
		public GameTextureSet Unity_List_Item_Position_Red;
		public GameTextureSet Unity_List_Item_Position_Green;
		public GameTextureSet Unity_List_Item_Position_Red_Solid;
		public GameTextureSet Unity_List_Item_Position_Green_Solid;
		public GameTextureSet Unity_Layout_Positon_Double_NOBG;
		public GameTextureSet Unity_Layout_Positon_RollOver_NOBG;
		public GameTextureSet Unity_Btm_BTN_Deposit;
		public GameTextureSet Unity_Btm_UserPic;
		public GameTextureSet Unity_Layout_Binary_Positon_Detailed;
		public GameTextureSet Unity_Btm_MoneyPic;
		public GameTextureSet Unity_Btm_On;
		public GameTextureSet Unity_Btm_Off;
		public GameTextureSet Unity_Layout_Binary_Positon_Arrow_UP;
		public GameTextureSet Unity_Image_X;
		public GameTextureSet Unity_Image_V;
		public GameTextureSet Unity_Layout_Binary_Positon_Arrow_Down;
		public GameTextureSet Unity_Position_Tab;
		public GameTextureSet Unity_Position_Tab_Active_Middle;
		public GameTextureSet Unity_Position_Tab_Middle;
		public GameTextureSet Unity_Button_TAB_top_bottom_Active_small;
		public GameTextureSet Unity_Button_TAB_middle_Active_small;
		public GameTextureSet Unity_Button_TAB_top_bottom_small;
		public GameTextureSet Unity_Button_TAB_middle_small;
		public GameTextureSet Unity_Position_Tab_small;
		public GameTextureSet Unity_Position_Tab_Middle_small;
		public GameTextureSet Unity_Graph_Dash;
		public GameTextureSet Unity_Graph_Dash_ver;
		public GameTextureSet Unity_Button_Graph;
		public GameTextureSet Unity_Label_Rate_Up;
		public GameTextureSet Unity_Label_Rate_Grey;
		public GameTextureSet Unity_Label_Rate_Down;
		public GameTextureSet Unity_Scroller;
		public GameTextureSet Unity_Button_Binary;
		public GameTextureSet Unity_Button_60sec;
		public GameTextureSet Unity_Button_Pairs;
		public GameTextureSet Unity_Button_Candles;
		public GameTextureSet Unity_Button_Graph_Active;
		public GameTextureSet Unity_Button_One_Touch;
		public GameTextureSet Unity_Button_LongT;
		public GameTextureSet Unity_Image_FieldBG_Sharp;
		public GameTextureSet Unity_Image_FieldBG;
		public GameTextureSet Unity_Image_Dropdown_BG;
		public GameTextureSet Unity_Button_Forex;
		public GameTextureSet Unity_Button_Ladder;
		public GameTextureSet Unity_Button_Binary_Active;
		public GameTextureSet Unity_Button_60sec_Active;
		public GameTextureSet Unity_Button_Pairs_Active;
		public GameTextureSet Unity_Button_One_Touch_Active;
		public GameTextureSet Unity_Button_LongT_Active;
		public GameTextureSet Unity_Button_Forex_Active;
		public GameTextureSet Unity_Button_Ladder_Active;
		public GameTextureSet Unity_Button_Trade;
		public GameTextureSet Unity_Button_MyAssets;
		public GameTextureSet Unity_Button_Positions;
		public GameTextureSet Unity_Button_Assets;
		public GameTextureSet Unity_Button_Banking;
		public GameTextureSet Unity_Button_MyAccount;
		public GameTextureSet Unity_Button_Exit;
		public GameTextureSet Unity_Button_Trade_Active;
		public GameTextureSet Unity_Button_MyAssets_Active;
		public GameTextureSet Unity_Button_Positions_Active;
		public GameTextureSet Unity_Button_Assets_Active;
		public GameTextureSet Unity_News_Caption;
		public GameTextureSet Unity_Traders_Choise_Graph;
		public GameTextureSet Unity_Traders_Choise_Graph_Green;
		public GameTextureSet Unity_Button_Banking_Active;
		public GameTextureSet Unity_Button_MyAccount_Active;
		public GameTextureSet Unity_Button_Exit_Active;
		public GameTextureSet Unity_Button_Dropdown;
		public GameTextureSet Unity_Button_DropdownNObg;
		public GameTextureSet Unity_Button_Minus;
		public GameTextureSet Unity_Button_60sec_Inactive;
		public GameTextureSet Unity_Button_60sec_Selected;
		public GameTextureSet Unity_Button_Plus;
		public GameTextureSet Layout;
		public GameTextureSet Unity_Label_Call;
		public GameTextureSet Unity_Btn_Put;
		public GameTextureSet Unity_Label_Call_MO;
		public GameTextureSet Unity_Btn_Put_MO;
		public GameTextureSet Unity_Btn_Put_arrow_big;
		public GameTextureSet Unity_Btn_Call_arrow_big;
		public GameTextureSet Unity_Check_Favorite;
		public GameTextureSet Unity_Check_Favorite_Active;
		public GameTextureSet Unity_Black_bg;
		public GameTextureSet Unity_Green_AssetArrow;
		public GameTextureSet Unity_Red_AssetArrow;
		public GameTextureSet Unity_Grey_AssetArrow;
		public GameTextureSet Unity_Field_Highlighted;
		public GameTextureSet Unity_Icon_Edit;
		public GameTextureSet Unity_Field_Regular;
		public GameTextureSet Unity_Image_Error;
		public GameTextureSet Unity_Button_OK;
		public GameTextureSet Unity_Button_Cancel;
		public GameTextureSet Unity_Popup_BG;
		public GameTextureSet Unity_Popup_BG_Big;
		public GameTextureSet Unity_Popup_BG_Big_white;
		public GameTextureSet Unity_Image_Popup_Ver_Sep;
		public GameTextureSet Unity_Image_Popup_Hor_Sep;
		public GameTextureSet Unity_Image_OpenAccount_Field;
		public GameTextureSet Unity_Image_OpenAccount_Field_error;
		public GameTextureSet Unity_Timer_Red;
		public GameTextureSet Unity_Timer_Grey;
		public GameTextureSet Unity_Button_Help;
		public GameTextureSet Unity_Graph_grid_Vertical;
		public GameTextureSet Unity_Graph_grid;
		public GameTextureSet Unity_Graph_Big_Grid_Vert;
		public GameTextureSet Unity_Graph_Big_Grid_Hor;
		public GameTextureSet Unity_Graph_Background;
		public GameTextureSet Unity_Asset_Index_Filler;
		public GameTextureSet Unity_Traders_Choice_CALL;
		public GameTextureSet Unity_Traders_Choice_PUT;
		public GameTextureSet Unity_Graph_Gradient;

	}

	
	/// <summary>
	/// Implements IAppSyndicationParser without fields of its own. Each ParseDocument call builds a
	/// fresh XmlDocument, so one instance can be used for successive feeds.
	/// </summary>
	public class AppGlobalSyndicationParser : IAppSyndicationParser
	{
		public AppGlobalSyndicationParser(){}
		
		// IAppSyndicationParser implementation:
		public AppSyndicationDocument ParseDocument(string sourceUrl, string xml) {
			XmlDocument xmlDoc = new XmlDocument();
			// With XmlResolver set to null, LoadXml does not resolve external DTDs or entities, so
			// parsing does not fetch any resource the document refers to.
			xmlDoc.XmlResolver = null;
			// LoadXml throws XmlException on malformed text. Nothing here catches it, so the
			// caller receives the exception and no document.
			xmlDoc.LoadXml(xml);
			
			// GetElementsByTagName searches the whole tree by qualified name, so items are found
			// at any depth, and an empty list is returned when there are none. A prefixed tag such
			// as atom:entry does not match the plain name.
			XmlNodeList itemList = xmlDoc.GetElementsByTagName("item");
			XmlNodeList entryList = xmlDoc.GetElementsByTagName("entry");
			// Stories are appended with all RSS items first and then all Atom entries, each group
			// in document order. A feed that mixes both therefore lists them grouped by kind. With
			// neither kind present, the list stays empty and a document is still returned.
			List<AppSyndicationStory> stories = new List<AppSyndicationStory>();
			//Parse RSS Explicitly
			foreach (XmlNode node in itemList) {
				if ( node is XmlElement ) {
					stories.Add(CreateStory((XmlElement)node));
				}
			}
			
			//Parse Atom Explicitly
			foreach ( XmlNode node in entryList ) {
				if ( node is XmlElement ) {
					stories.Add(CreateStory((XmlElement) node));
				}
			}
			
			// RSS keeps feed-level data in a channel element and Atom in the root feed element.
			// The feed element is looked up only when no channel exists anywhere in the document.
			XmlNodeList channelList = xmlDoc.GetElementsByTagName("channel");
			if ( channelList.Count <= 0 ) {
				channelList = xmlDoc.GetElementsByTagName("feed");
			}
			// Default name used when the feed-level element has no title child; imageUrl stays
			// null if no candidate image element exists.
			string name = "Unknown";
			string imageUrl = null;
			// Stays null when neither channel nor feed exists. In that case the returned document
			// carries a null source, and sourceUrl goes nowhere.
			AppSyndicationSource source = null;
			if ( channelList.Count > 0 ) {
				// Only the first match is read, so a document with several channels takes its
				// metadata from the first in document order.
				XmlElement element = (XmlElement) channelList[0];
				
				// The direct-child rule matters here. In RSS each item's title is a descendant of
				// channel, but only the channel's own title child is accepted, so the feed name is
				// not taken from a story.
				string title = TryGetValue("title", element);
				if ( title != null ) {
					name = title;
				}
				
				// Candidates are tried in the order image, icon, logo, and a later one is
				// consulted only when the earlier one returned null. TryGetImageUrl returns null
				// only when the named child is missing. An image element that is present but empty
				// therefore yields an empty string and stops the chain.
				imageUrl = TryGetImageUrl(element, "image");
				if ( imageUrl == null ) {
					imageUrl = TryGetImageUrl(element, "icon");
					if ( imageUrl == null ) {
						imageUrl = TryGetImageUrl(element, "logo");
					}
				}
				
				// The source is built only inside this branch and carries the caller's sourceUrl
				// unchanged.
				source =  new AppSyndicationSource();
				source.Name = name;
				source.ImageUrl = imageUrl;
				source.Url = sourceUrl;
			}
			// The timestamp is the UTC time of parsing, not any date read from the feed.
			return new AppSyndicationDocument(source, System.DateTime.UtcNow, stories);
		}
		
		/// <summary>
		/// Resolves an image address for a feed-level element. When a direct child called name
		/// exists, the trimmed text of its url, link or href child is preferred. Otherwise the
		/// child's own text is returned untrimmed, which covers elements that hold the address
		/// directly as text. For &lt;image&gt;&lt;url&gt;a.png&lt;/url&gt;&lt;/image&gt; the result
		/// is a.png; for &lt;icon&gt; a.png&lt;/icon&gt; it is " a.png", leading space kept.
		/// </summary>
		private string TryGetImageUrl(XmlElement element, string name) {
			XmlElement imageElement = TryGetElement(name, element);
			if ( imageElement != null ) {
				// The params overload returns string.Empty rather than null when nothing matches,
				// hence the IsNullOrEmpty test before falling back.
				string value = TryGetValue(imageElement, "url", "link", "href");
				if ( !string.IsNullOrEmpty(value) ) {
					return value;
				}
			}
			return TryGetValue(name, element);
		}
		
		/// <summary>
		/// Returns the first direct child element with the given tag name, or null.
		/// GetElementsByTagName lists every descendant in document order, and the ParentNode test
		/// skips deeper matches. For example, an image nested inside an item is passed over in
		/// favour of the channel's own image child.
		/// </summary>
		private XmlElement TryGetElement(string name, XmlElement element) {
			XmlNodeList list = element.GetElementsByTagName(name);
			if ( list.Count <= 0 ) {
				return null;
			}
			foreach (XmlNode node in list) {
				if ( node.ParentNode == element ) {
					return node as XmlElement;
				}
			}
			//No direct decendants match, return null.
			return null;
		}
		
		/// <summary>
		/// Returns the text of the first direct child named name, or null when there is none.
		/// InnerText joins the text of all nested nodes and is not trimmed. An empty child yields
		/// an empty string, not null, which callers treat differently from a missing one.
		/// </summary>
		private string TryGetValue(string name, XmlElement element) {
			XmlNodeList list = element.GetElementsByTagName(name);
			if ( list.Count <= 0 ) {
				return null;
			}
			foreach (XmlNode node in list) {
				if ( node.ParentNode == element ) {
					return node.InnerText;
				}
			}
			//No direct decendants match, return null.
			return null;
		}
		
		/// <summary>
		/// Tries each name in priority order and returns the first direct child whose trimmed text
		/// is non-empty, or string.Empty when none has text, so the result is never null. If
		/// description is missing and content holds "  Hi ", the result is "Hi". A present but
		/// blank element is skipped just like a missing one. Only element text is read, never
		/// attributes.
		/// </summary>
		private string TryGetValue (XmlElement element, params string[] proirities) {
			for (int  i = 0; i < proirities.Length; i++) {
				string valu = TryGetValue(proirities[i], element);
				if ( valu != null ) {
					valu = valu.Trim();
				}
				if ( valu != null && valu.Length > 0) {
					return valu;
				}
			}
			return string.Empty;
		}
		
		/// <summary>
		/// Tries a fixed pattern with a four-digit year, then the same pattern with a two-digit
		/// year, then AppRFC3339.TryParse, stopping at the first success. Under the invariant
		/// culture the patterns expect English abbreviated weekday and month names, and zzz expects
		/// a signed hours:minutes offset. With an offset and DateTimeStyles.None, the exact formats
		/// return the time converted to local time. The out value is meaningful only when true is
		/// returned.
		/// </summary>
		private bool tryParseDate(string date, out System.DateTime time) {
			return ( System.DateTime.TryParseExact(date, "ddd MMM dd HH:mm:ss zzz yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
			        || System.DateTime.TryParseExact(date, "ddd MMM dd HH:mm:ss zzz yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
			        || AppRFC3339.TryParse(date, out time) );
		}
		
		/// <summary>
		/// Builds one story from an item or entry element, reading every field from direct children
		/// only. Title and Source may come back null when absent. Description and StoryUrl are
		/// never null, because the params overload returns string.Empty.
		/// </summary>
		private AppSyndicationStory CreateStory(XmlElement element) {
			AppSyndicationStory story = new AppSyndicationStory();
			story.Title = TryGetValue("title", element);
			story.Description = TryGetValue(element, "description", "content", "subtitle");
			// Only element text is read, so an address carried solely in an attribute of link, as
			// in <link href="..."/>, is not picked up. Unless url or href exists as a child
			// element with text, the result is string.Empty.
			story.StoryUrl = TryGetValue(element, "link", "url", "href");
			// Taken untrimmed; null when the element has no direct source child.
			story.Source = TryGetValue("source", element);
			// Never null, so a parse is always attempted. With neither pubDate nor published
			// present, the empty string fails every format and the date falls back.
			string date = TryGetValue(element, "pubDate", "published");
			if ( date != null && !tryParseDate(date, out story.Date) ) {
				// A failed parse stamps the story with local DateTime.Now, while the document
				// timestamp uses UtcNow, so the two values are in different time kinds.
				story.Date = System.DateTime.Now;
			}
			if ( story.Title != null ) {
				// Cleaned only when a title child exists: GameCommon.StripHtml runs first, then
				// Trim removes whitespace left at the ends.
				story.Title = GameCommon.StripHtml(story.Title).Trim();
			}
			if ( story.Description != null ) {
				// Description is never null here, so this cleanup always runs, including on the
				// empty string.
				story.Description = GameCommon.StripHtml(story.Description).Trim();
			}
			return story;
		}
	}
}
