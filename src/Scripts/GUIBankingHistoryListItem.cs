/*
 * Shows one banking history entry as a tappable row of six labels: id, date and formatted amount
 * as plain text, and type, status and payment method as resource texts. FillFromBankingHistoryItem
 * clears BankingHistoryItem first and returns early for a null or invalid item. After such a
 * return the property is null, while the labels keep their previous text.
 */
using System;

namespace AssemblyCSharp
{
	public class GUIBankingHistoryListItem : GUIDataListItemBase 
	{
		GUILabel mId;
		GUILabel mDate;
		GUILabel mAmount;
		GUILabel mType;
		GUILabel mStatus;
		GUILabel mMethod;	
		
		public GUIBankingHistoryListItem(PrivotiaApplicationBase app) : 
		base(app,string.Empty, AppLayoutNames.Unity_Layout__Bankong_History,
				app.Resources.SpriteSheetCommon.Unity_Layout_Expendable_Line_closed.Name,
				app.Resources.SpriteSheetCommon.Unity_Layout_Expendable_Line.Name,true,false)
		{
			GameFontInfo font = app.Resources.BankingHistoryListItemFont;
			AddChild(mId = new GUILabel(app,AppLayoutNames.Unity_Label_Position,string.Empty,font));
			AddChild(mDate = new GUILabel(app,AppLayoutNames.Unity_Label_Position_Date,string.Empty,font));
			AddChild(mAmount = new GUILabel(app,AppLayoutNames.Unity_Label_Amount,string.Empty, 
				app.Resources.BankingHistoryListItemAmountFont));
			AddChild(mType = new GUILabel(app,AppLayoutNames.Unity_Label_Type,string.Empty,font));
			AddChild(mStatus = new GUILabel(app,AppLayoutNames.Unity_Label_Status,string.Empty,font));
			AddChild(mMethod = new GUILabel(app,AppLayoutNames.Unity_Label_Method,string.Empty,font));
			AddChild(mTap = new GUIButton(app,"Fill",null));
			mTap.OnClick += selected;
		}
		
		public BankingHistoryItem BankingHistoryItem {get;private set;}
		
		public void FillFromBankingHistoryItem( BankingHistoryItem item )
		{
			BankingHistoryItem = null;
			if( item == null || !item.IsValid())
			{
				return;
			}			
			BankingHistoryItem = item;
			
			mId.Text = item.transactionId;
			// The date comes from the item's view time and is shown in the split simple date
			// format; the amount is formatted together with the item's own currency.
			string dateString = Game.Model.Time.FormatDateTime(item.GetViewTime().Value,
				Game.Config.SplitSimpleDateFormat);
			mDate.Text = dateString;
			mAmount.Text = Game.Model.FormatCurrency(item.amount.Value,item.currency);
			mType.SetResourceText(item.type);
			mStatus.SetResourceText(item.status);
			// A payment method that is empty or only whitespace shows the default deposit method
			// resource text instead.
			if(item.paymentMethod.Trim().Length == 0)
			{
				mMethod.SetResourceText("BankingHistoryDefaultDepositMethod");
			}
			else
			{
				mMethod.SetResourceText(item.paymentMethod);
			}

		}
	}
}
