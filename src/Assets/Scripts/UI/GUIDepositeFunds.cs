/*
 * Shows the deposit section of the account area as a scroll list with three items: a credit card
 * header, the saved-card deposit form (GUIFindCard) and the new-card form (GUIAddNewCard). The
 * items are added only once the connection reports it is initialized and the config has the
 * creditCard deposit type. Initialize must be called to set up that step and the card-data
 * refresh. Clicking the header opens or closes the saved-card form and closes the new-card form.
 * The saved-card form's Add button toggles the new-card form. Logging out clears both forms.
 */
using System;
using UnityEngine;
namespace AssemblyCSharp
{
	public class GUIDepositeFunds : GUICaptionPanel, IMVCItem
	{
		private GUIScrollList 	mList;
		private GUIDepositeListItem mCredit;
		
		private GUIAddNewCard mAddCard;
		private GUIFindCard mFindCard;
		
		public GUIDepositeFunds( PrivotiaApplicationBase app ) : 
			base( app, AppLayoutNames.Unity_Myaccount_Layout, AppLayoutNames.Unity_Layout_Deposite, "depositFunds" )
		{
			mCaption.SetFontInfo( app.Resources.FormCaptionFont );
			mList = new GUIScrollList( app, AppLayoutNames.Unity_Scrollable_Area );
				
			mCredit = new GUIDepositeListItem( app, string.Empty );
			mCredit.SetFontInfo( app.Resources.DepositFundsItemCaptionFont);
			mAddCard = new GUIAddNewCard(app, string.Empty);
			mAddCard.SetFontInfo(app.Resources.DepositFundsItemCaptionFont, app.Resources.DepositFundsItemInputFont,
				app.Resources.DepositFundsItemLabelFont, app.Resources.DepositFundsItemErrorFont, app.Resources.DepositFundsItemButtonDepositFont );
			
			mFindCard = new GUIFindCard(app, string.Empty);
			mFindCard.SetFontInfo(app.Resources.DepositFundsItemLabelFont, app.Resources.DepositFundsItemInputFont, app.Resources.DepositFundsItemErrorFont, app.Resources.DepositFundsItemButtonDepositFont);
			mFindCard.SetAlignment(TextAnchor.MiddleRight, false, true);
			
			mCredit.FillItem("creditCard", app.Resources.SpriteSheetCommon.Unity_Image_CreditCard.Name);
			
			mList.OnItemSelected += listClick;
			mList.OverrideMatcher = new AppDeskMatcher(
				new GameCustomAnchorMatcher(new Vector2(0, 0)),
				new GameCustomAnchorMatcher(new Vector2(0, 0)),
				new GameCustomAnchorMatcher(new Vector2(1, 1)),
				new GameCustomAnchorMatcher(new Vector2(1, 1)));
			
			AddChild( mList );
			
			mFindCard.Add.Button.OnClick	+= addCard;
			
			// Unlike the subscriptions in Initialize, this one is made at construction.
			app.Model.Connection.OnLoggedOut += OnLoggedOut;
		}
		
		private void OnLoggedOut (object sender, EventArgs e)
		{
			mFindCard.ClearFields();
			mAddCard.Clear();
		}
		
		public void Initialize()
		{
			Game.Model.MyAccountModel.CreditCardDataRefresh += mFindCard.RefreshData;
			// The lambda runs on every raise of OnInitialized, and the credit card config is
			// checked at that moment, not at construction.
			Game.Model.Connection.OnInitialized += (sender, e) => {
				if (Game.Config.HasDepositType("creditCard")){
					mList.AddItem(mCredit, false);
					mList.AddItem(mFindCard, false);
					mList.AddItem(mAddCard, true);
				}
			};
		}
		
		private void addCard()
		{
			// ToogleCollapse returns the new open state; the Add button's look and label are set
			// to match it.
			bool open = mList.ToogleCollapse( mAddCard );
			
			mFindCard.Add.Toogle( open );
			if(open)
				mFindCard.Add.Label.SetResourceText("DepositNewCardCloseButton");
			else
				mFindCard.Add.Label.SetResourceText("addNewCreditCard");
		}
		
		private void listClick( object sender, GameItemSelectedEventArgs e )
		{
			if ( e.Item == mCredit )
			{
				// Reloads the card list before the form may open, so the combo shows current
				// cards.
				mFindCard.RefreshData();
		
				if(mList.ToogleCollapse( mFindCard ))
				{
					mCredit.SetOpen();
				}
				else
				{
					mCredit.SetClose();
				}
				
				// Whatever the header did, the new-card form is closed. The Add label and rotation
				// are reset by hand to the closed state that addCard would otherwise set.
				mList.ToogleCollapse( mAddCard, false);
				mFindCard.Add.Label.SetResourceText("addNewCreditCard");
				mFindCard.Add.Button.Rotation = 0;
			}	
		}
		
	}
}
