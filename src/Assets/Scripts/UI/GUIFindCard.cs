/*
 * Shows the deposit form for a saved card: a combo of funding sources, an amount field, a CVV
 * field, per-field error labels, and Add, Remove and Deposit buttons. Edits to the three inputs
 * re-run ValidateForm, which enables Deposit only when a card is selected and both text fields are
 * non-empty. Deposit and Remove build a request from the current inputs. Each one then hides its
 * button behind a spinner in the same layout slot and sends the request through MyAccountModel.
 * The matching completion callback restores the button and shows the outcome. Only the most recent
 * request of each kind is tracked, and late replies for older ones are ignored.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace AssemblyCSharp
{

	public class GUIFindCard : GUIBackgroundLayoutPanel , IPopupContainer, IScrollListCollapseable
	{
		public 		GUIFindCard( PrivotiaApplicationBase app, string name )
			:base( app, name, AppLayoutNames.Unity_Container_Expendabel_Open , 
				app.Resources.SpriteSheetCommon.Unity_Image_FieldBG.Name , true, true)
		{
			DefaultMatcher = new GameStretchMatcher();
			
			AddChild( mCredit = new GUILabel( app, AppLayoutNames.Unity_Label_Credit_Card 	, string.Empty, app.Resources.FindCardFont) );
			mCredit.SetResourceText("creditCard");
			mCredit.Alignment = TextAnchor.MiddleLeft;
			
			AddChild( mAmount = new GUILabel( app, AppLayoutNames.Unity_Label_Amount		, string.Empty, app.Resources.FindCardFont) );
			
			AddChild( mCVV	 = new GUILabel( app, AppLayoutNames.Unity_Label_CVV			, string.Empty, app.Resources.FindCardFont) );
			
			mAmount.SetResourceText("depositAmount");
			mAmount.Alignment = mCVV.Alignment = TextAnchor.MiddleLeft;
			mCVV.SetResourceText("cvv");
			
			// The combo lists the funding sources. RefreshData fills it, and each item's tag is
			// the AppFundData later read by the request builders.
			AddChild( mCreditInput = GUICombobox.CreateDefaultWhite(app,
				AppLayoutNames.Unity_Combo_Credit_Card));
			mCreditInput.InnerItem.Selected.ToogleLabel(false);
			mCreditInput.AutoList = true; 
			
			AddChild( mAmountInput = new GUIField( app, AppLayoutNames.Unity_Field_Amount	, app.Resources.FindCardFieldFont) );
			
			AddChild( mCVVInput = new GUIField( app, AppLayoutNames.Unity_Field_CVV			, app.Resources.FindCardFieldFont) );
			
			mCVVInput.BackgroundDrawableName 	= app.Resources.SpriteSheetCommon.Unity_Field_Regular.Name;
			
			mCVVInput.SetCaretColor		( Color.black );
			
			mAmountInput.BackgroundDrawableName = app.Resources.SpriteSheetCommon.Unity_Field_Regular.Name;
			
			mAmountInput.SetCaretColor	( Color.black );
			mAmountInput.Numeric = true;
			
			AddChild( Add = new GUICreditCardButton( app, AppLayoutNames.Unity_Button_Action) );
			
			AddChild( Remove = new GUICreditCardButton( app, AppLayoutNames.Unity_Button_Delete) );
			
			Add.Button.DrawableName = app.Resources.SpriteSheetCommon.Unity_Image_IconPlus.Name;
			Add.Label.SetResourceText("addNewCreditCard");
			
			Remove.Button.DrawableName = app.Resources.SpriteSheetCommon.Unity_Image_IconX.Name;
			Remove.Label.SetResourceText("delete");
			
			AddChild( Deposite = new GUIButton( app, AppLayoutNames.Unity_btn_Deposit,
				app.Resources.SpriteSheetCommon.Unity_Btm_BTN_Deposit.Name));
			
			// Both spinners use the same layout names as the buttons they replace (Deposit and
			// Delete), so they appear in the button's place while a request runs.
			AddChild( mLoading = new GUILoadingAnimation(app, AppLayoutNames.Unity_btn_Deposit, app.Resources.SpriteSheetCommon.Unity_Loading_Round_small.Name) );
			AddChild( mDeleteLoading = new GUILoadingAnimation(app, AppLayoutNames.Unity_Button_Delete, app.Resources.SpriteSheetCommon.Unity_Loading_Round_small.Name) );
			
			AddChild( mCreditError = new GUILabel( app, AppLayoutNames.Unity_Label_Credit_Card_error	, string.Empty, app.Resources.FindCardErrorFont) );
			
			AddChild( mCVVError = new GUILabel( app, AppLayoutNames.Unity_Label_CVV_error	, string.Empty, app.Resources.FindCardErrorFont) );
			
			AddChild( mAmountError = new GUILabel( app, AppLayoutNames.Unity_Label_Amount_error	, string.Empty, app.Resources.FindCardErrorFont) );
			
			mDeleteLoading.Visible = false;
			mLoading.Visible = false;
			Deposite.HorizontalStretch = true;
			Deposite.SetTextResources( app.Resources.DepositFundsItemButtonDepositFont, TextAnchor.MiddleCenter,
					"deposit");	
			Deposite.OnClick += depositeClick;
			Remove.Button.OnClick += deleteClick;
			
			
			mAmount.WordWrap = true;
			mCVV.WordWrap = true;
			mCredit.WordWrap = true;
			
			IsTabEndPoint = true;
			
			mCreditInput.TabIndex	= 0;
			mAmountInput.TabIndex	= 1;
			mCVVInput.TabIndex 		= 2;
			
			// At construction nothing is selected and the fields are empty, so Deposit starts
			// disabled. From here on the change handlers below keep it up to date.
			if (mCreditInput.SelectedIndex == -1 || mCVVInput.Text.Length == 0 || mAmountInput.Text.Length == 0)
			{
				Deposite.SetEnabled(false);
			}
			
			mCreditInput.ItemSelected += CardFormChanged;
			mAmountInput.TextChanged += CardFormChanged;
			mCVVInput.TextChanged += CardFormChanged;
		}
		
		public GUIButton Deposite
		{
			get;
			private set;
		}
		
		public GUICreditCardButton Add
		{
			get;
			private set;
		}
		
		public GUICreditCardButton Remove
		{
			get;
			private set;
		}
		
		void CardFormChanged (object sender, EventArgs e)
		{
			ValidateForm();
		}
		
		void ValidateForm ()
		{
			// Only checks presence, not format. Amount "abc" enables Deposit, but
			// CreateDepositeRequest then returns null and the click does nothing.
			bool	validate =	(mCreditInput.SelectedIndex != -1)
						&& 		(mCVVInput.Text.Length > 0)
						&& 		(mAmountInput.Text.Length > 0);
            Deposite.SetEnabled(validate);
		}
	
		public void SetFontInfo(GameFontInfo labelFont, GameFontInfo inputFont, 
			GameFontInfo errorFont, GameFontInfo buttonDepositFont)
		{
			mCredit.SetFontInfo(labelFont);
			mCreditInput.InnerItem.Selected.SetFontInfo(inputFont);
			
			mAmount.SetFontInfo(labelFont);
			mAmountInput.SetFontInfo( inputFont );
			
			mCVV.SetFontInfo(labelFont );
			mCVVInput.SetFontInfo(inputFont );
			
			mCreditError.SetFontInfo(errorFont);
			mCVVError.SetFontInfo(errorFont);
			mAmountError.SetFontInfo(errorFont);
			
			Deposite.SetFontInfo(buttonDepositFont);
		}
		
		public void SetAlignment(TextAnchor anchor, bool clip, bool wrap)
		{
			mCredit.Alignment = anchor;
			mCredit.TextClip = clip;
			mCredit.WordWrap = wrap;
			
			mAmount.Alignment = anchor;
			mAmount.TextClip = clip;
			mAmount.WordWrap = wrap;
			
			mCVV.Alignment = anchor;
			mCVV.TextClip = clip;
			mCVV.WordWrap = wrap;
		}
		
		/// <summary>
		/// Resets the form after a successful deposit or a logout. Besides the inputs, it clears
		/// all three error labels, deselects the card and closes the combo's drop-down.
		/// </summary>
		public void ClearFields()
		{
			mAmountInput.Text = string.Empty;
			mCVVInput.Text = string.Empty;
			mCVVError.Text = string.Empty;
			mCreditError.Text = string.Empty;
			mAmountError.Text = string.Empty;
			mCreditInput.SelectedIndex = -1;
			mCreditInput.CloseDropDown();
		}
		
		private GUICombobox mCreditInput;
		
		private GUILabel mCredit;
		
		private GUIField mAmountInput;
		
		private GUILabel mAmount;
		
		private GUIField mCVVInput;
		
		private GUILabel mCVV;
		
		private GUILabel mCreditError;
		private GUILabel mCVVError;
		private GUILabel mAmountError;
		
		private GUILoadingAnimation mLoading;
		private GUILoadingAnimation mDeleteLoading;
		
		/// <summary>
		/// The request whose reply may update the form. DepositeRequestDone drops any reply for a
		/// different instance, so after two quick clicks only the second one's result is shown.
		/// </summary>
		private AppDepositeRequestData mDepositeRequest;
		private AppDeleteCreditCardRequestData mDeleteRequest;
		
		
		private void deleteClick()
		{
			// With no card selected, or a card without a fundId, the click is ignored.
			AppDeleteCreditCardRequestData request = CreateDeleteCardRequest();
			if(request == null)
				return;
						
			mDeleteRequest = request;
			// The Remove button is hidden and its spinner shown until DeleteRequestDone runs for
			// this same request.
			mDeleteLoading.Visible = true;
			Remove.Visible = false;
			Game.Model.MyAccountModel.DeleteRequest( mDeleteRequest, DeleteRequestDone );
		}
		
		private void depositeClick()
		{
			AppDepositeRequestData request = CreateDepositeRequest();
			if(request == null)
				return;
			
			Deposite.Visible = false;
			mLoading.Visible = true;
			
			mDepositeRequest = request;
			Game.Model.MyAccountModel.DepositeRequest( mDepositeRequest, DepositeRequestDone );
		}
		
		private void DoField(GUILabel label, string postKey, IDictionary<string, JsonData> dic){
			// The label is cleared first, so a field with no error in this reply loses any earlier
			// message. The first array entry is used as a resource key. A value that is not an
			// indexable string is logged, and the label stays empty.
			label.Text = String.Empty;
			JsonData json;
			if(dic.TryGetValue(postKey, out json)){
				try{
					label.SetResourceText((string)json[0]);
				}catch(Exception ex){
					GameLogger.ErrorLog(ex.Message);
				}
			}
		}
		
		private void DepositeRequestDone( AppDepositeRequestData request )
		{
			if( mDepositeRequest != request )
				return;
			
			Deposite.Visible = true;
			mLoading.Visible = false;
			// Errors are shown per field for "fundId", "CVV2/PIN" and "amount". If none of those
			// keys is present, request.Message appears as a general error notification instead. If
			// Errors cannot be read as a dictionary, the exception is logged and the same
			// notification is shown.
			if( request.HasError )
			{
				try{
					var dic = request.Errors.AsDictionary();
					DoField(mCreditError, "fundId", dic);
					DoField(mCVVError, "CVV2/PIN", dic);
					DoField(mAmountError, "amount", dic);
					if(!dic.ContainsKey("fundId") && !dic.ContainsKey("CVV2/PIN") && !dic.ContainsKey("amount"))
						Game.Model.ShowNotification( "error", request.Message );
				}catch(Exception ex){
					GameLogger.ErrorLog(ex.Message);
					Game.Model.ShowNotification( "error", request.Message );
				}
			}else{
				// Success clears the inputs and the card selection, then shows the server message
				// as an ok notification.
				ClearFields();
				Game.Model.ShowNotification("ok", request.Message);
			}
		}
    void DeleteRequestDone(AppDeleteCreditCardRequestData request){
      // Late replies for an earlier delete are ignored. Otherwise the spinner is swapped back for
      // Remove and the message is shown as an error or ok notification.
      if(mDeleteRequest!=request) return;
      mDeleteLoading.Visible = false;
      Remove.Visible = true;
      if(request.HasErrors)
        Game.Model.ShowNotification("error", request.Message);
      else {
        Game.Model.ShowNotification("ok", request.Message);
      }
    }

		public AppDepositeRequestData CreateDepositeRequest()
		{
			// Requires the selected combo item's tag to be an AppFundData with a fundId; otherwise
			// it returns null and the caller does nothing.
			AppFundData f = mCreditInput.SelectedTag as AppFundData;
			if(f == null || f.fundId.HasValue == false)
			{
				GameLogger.DebugLog("credit input");
				return null;
			}
			
			decimal amount;
			
			// decimal.TryParse with no culture argument uses the current culture. For example,
			// "12.50" gives 12.50 where the decimal separator is a dot, while "abc" fails and
			// returns null. The CVV is passed on as typed.
			if(decimal.TryParse(mAmountInput.Text, out amount) == false )
			{
				GameLogger.DebugLog("parse amount");
				return null;
			}
			
			return new AppDepositeRequestData( f.fundId.Value, mCVVInput.Text, amount );
		}
		
		public AppDeleteCreditCardRequestData CreateDeleteCardRequest()
		{
			// Same selection rule as the deposit request; only the fundId is sent.
			AppFundData f = mCreditInput.SelectedTag as AppFundData;
			if(f == null || f.fundId.HasValue == false)
			{
				return null;
			}
			
			AppDeleteCreditCardRequestData request = new AppDeleteCreditCardRequestData(f.fundId.Value);
	
			return request;
		}
		
		
		
		public override void RefreshData ()
		{
			base.RefreshData ();
			// Rebuilds the combo from Connection.FundItems. Cast throws InvalidCastException if
			// any item is not an INameString.
			mCreditInput.Items.SetItems( ListItemCreator.FromStringNameables(Game, Game.Model.Connection.FundItems.Cast<INameString>()), true);
		}
    #region IScrollListCollapseable implementation
    public float CollapseStart (bool open)
		{
			return 0;
		}
		
    public void CollapseEnd (bool open)
    {
    }
		
    public object CollapseData {
			get;
			set;
		}
		#endregion
    #region IPopupContainer implementation
    public GUIPopupController Controller {
			get {
				// Requires Game to be a PrivotiaApplication; otherwise the as-cast yields null and
				// reading MainScreen throws.
				return (Game as PrivotiaApplication).MainScreen.Controller;
			}
		}
    #endregion

		
	}
}
