/*
 * Shows a banking-history transaction's receipt inside an expandable list row. The constructor
 * builds twelve hidden label rows split over three list panels. Opening the row the first time
 * enters loading mode and requests the receipt from the banking model, using the parent row's
 * transaction id and type. ReciptDone accepts only the reply to its own request, fills labels from
 * the receipt's JSON key/value pairs and calls the base DataAvailable, which shows the content
 * once the open has finished. A reply with errors clears mLoaded so the next open asks again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;


namespace AssemblyCSharp
{
	public class GUIBankingHistoryCollapseItem : GUIDataListCollapseItemBase, IScrollListItem
	{
		private GUIImage mIcon;
		private GUILabel mTransactionDetails;		
		private GUIListPanel mListA;
		private GUIListPanel mListB;
		private GUIListPanel mListC;
		private GUIAlignedLabel[] mLabels;
		/// <summary>
		/// Set on the first open so the receipt is requested once; cleared only when the reply
		/// carries errors.
		/// </summary>
		private bool mLoaded;
		/// <summary>
		/// The request in flight; ReciptDone compares replies against it by reference, and
		/// FillReciptFromJson clears it.
		/// </summary>
		private AppTransactionReciptData mData;
		

		public GUIBankingHistoryCollapseItem(PrivotiaApplicationBase app): base(app,AppLayoutNames.Unity_Container_Transaction_Details_Bankong_History,AppLayoutNames.Unity_Container_Transaction_Details_Bankong_History,app.Resources.SpriteSheetCommon.Unity_List_Item_Position.Name,true,true)
		{
			AddChild(mIcon = new GUIImage (app, AppLayoutNames.Unity_Image_Transaction, app.Resources.SpriteSheetCommon.Unity_Image_Transaction.Name));
			AddChild(mTransactionDetails = new GUILabel(app, AppLayoutNames.Unity_Label_Caption, string.Empty,app.Resources.BankingHistoryCaption));	
			AddChild(mListA = new GUIListPanel(app,AppLayoutNames.Unity_Container_Transaction_Row1));
			AddChild(mListB = new GUIListPanel(app,AppLayoutNames.Unity_Container_Transaction_Row2));		
			AddChild(mListC = new GUIListPanel(app,AppLayoutNames.Unity_Container_Transaction_Row3));

			mTransactionDetails.SetResourceText("BankingHistoryTransactionDetails");
			mTransactionDetails.Alignment = TextAnchor.MiddleRight;

			
			// Twelve slots: indices 0–7 alternate between row 1 (even) and row 2 (odd), and 8–11
			// go to row 3. For example, the sixth receipt pair (index 5) lands in row 2. Receipt
			// pairs fill the slots in order, so at most twelve can be shown.
			mLabels = new GUIAlignedLabel[12];
			for (int i = 0; i < mLabels.Length; ++i)
			{
				mLabels[i] = new GUIAlignedLabel(app, string.Empty, string.Empty, AppLayoutNames.Unity_Layout_Details_Row_Bankong_History);
				mLabels[i].mSeprator.Visible = false;
				mLabels[i].Visible =  false ;
				if(i<8)
				{
					if((i%2)==0)
						mListA.AddChild(mLabels[i]);
					else
						mListB.AddChild(mLabels[i]);	
				}
				else
					mListC.AddChild(mLabels[i]);	

			}	
			
		
			// Called after every child is added, so all of them except the background take part in
			// the pop and pop-back animations.
			SetGuiToAnimateList();

							
		}

		public override float CollapseStart (bool open)
		{

			if (open)
			{				
				Parent.UpdateBgColor(true);
				if (!mLoaded)
				{
						mLoaded = true;
						if (Parent != null)
						{

								EnterLoadingMode(true);		
								Background.Visible = true;

								
							// The parent is cast to GUIBankingHistoryListItem; its item's
							// transaction id and type identify the receipt.
							mData = new AppTransactionReciptData(((GUIBankingHistoryListItem)Parent).BankingHistoryItem.transactionId, (((GUIBankingHistoryListItem)Parent).BankingHistoryItem.type));
							Game.Model.BankingModel.RequestRecipt(mData, ReciptDone);							
						}
				}

				return 0.0f;
			}

			// Closing hides the loading animation and, unless CollapsePositionEnd is set, leaves
			// data mode and plays the pop-back animation. It returns that animation's duration so
			// the caller can wait for it.
			Parent.UpdateBgColor(false);
			mLoadingAnim.Visible = false;
			if(!CollapsePositionEnd)
			{
				mIsDataMode = false;
				AnimateGui(Game.Resources.GraphApear.PopBackAnimation);
				return Game.Resources.GraphApear.PopBackAnimation.Interpolator.Time;
			}

			return 0.0f;
		}

		protected override void InnerGraphRequest ()
		{
		}


		public override void CollapseEnd (bool open)
		{
			base.CollapseEnd (open);
		}

		private void ReciptDone(AppTransactionReciptData data)
		{
			GameLogger.DebugLog("reciptDone");			
			// A reply for any object other than the current request is dropped, including one that
			// arrives after the receipt was already filled.
			if (data != mData)
			{

				return;
			}			
			if (mData.Errors != null)
			{
				GameLogger.DebugLog("recipt error", mData.Errors);
				// Lets the next open request the receipt again.
				mLoaded = false;
			}
			else if (mData.Recipt != null)
			{
				FillReciptFromJson(mData.Recipt);
				DataAvailable();
			}
			else {
					GameLogger.DebugLog("recipt null");
					
			}
		}

		private void FillReciptFromJson(JsonData data)
		{
			
			
			// Once this is cleared, no later callback can match, so further replies are ignored.
			mData = null;
			for(int i = 0; i < mLabels.Length; ++i)
			{
				mLabels[i].Visible =  false ;
			}	
			
			try 
			{     
				int recieptIndex = 0;
				// Each key becomes a resource-text caption and the value's string form becomes the
				// detail. With more than twelve pairs, the thirteenth index throws and the catch
				// ends filling with the first twelve shown.
				foreach(KeyValuePair<string,JsonData> pair in data.AsDictionary())
				{
					mLabels[recieptIndex].mLabel.SetResourceText(pair.Key);
					mLabels[recieptIndex].InnerComponent.SetResourceText(pair.Value.ToString());
					mLabels[recieptIndex].Visible =  true ;
					recieptIndex++;
				}	
				
	        }
	        catch (Exception) 
			{
	                    	                                                   
			}   
		
		
		}
		
	}
}
