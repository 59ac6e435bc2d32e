/*
 * Shows the personal details form with an Edit link that switches the detail items between locked
 * and editable. While editing, an Update button is shown. Clicking it hides the button behind a
 * spinner and sends an update request through MyAccountModel. RequestEnded handles the reply for
 * that request only: it shows errors, or on success locks the form and reloads the data.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIPersonalDetailsContainer : GUICaptionPanel
	{
		public 		GUIPersonalDetailsContainer( PrivotiaApplicationBase app) :
			base(app, AppLayoutNames.Unity_Myaccount_Layout,AppLayoutNames.Unity_Container_Myaccount, "personalDetails" )
		{
			mCaption.SetFontInfo( app.Resources.FormCaptionFont );
			AddChild( mPersonalDetailsItems = new GUIPersonalDetailsItems(app, AppLayoutNames.Unity_Container_Inner_Details) );
			AddChild( 	mUpdate 				= new GUIButton(app, AppLayoutNames.Unity_Button_Update, app.Resources.SpriteSheetCommon.Unity_Btm_BTN_Deposit.Name) );
			mUpdate.SetFontInfo( app.Resources.PersonalDetailsButtonFont);
			AddChild( mEditButton 			= new GUIEditButton(app, AppLayoutNames.Unity_Button_Edit) );
			mEditButton.SetFontInfo( app.Resources.PersonalDetailsEditLinkFont);
			mEditButton.SetAlignment(TextAnchor.MiddleLeft);
			AddChild( mLoadingAnimation	 	= new GUILoadingAnimation(app, AppLayoutNames.Unity_Button_Update,  app.Resources.SpriteSheetCommon.Unity_Loading_Round_small.Name) );
			mLoadingAnimation.Visible = false;
			mUpdate.SetTextResources( app.Resources.PersonalDetailsButtonFont,
				TextAnchor.MiddleCenter,
					"update");	
			
			mUpdate.HorizontalStretch = true;
			
			mEditButton.OnClick 	+= 	editClick;
			mUpdate.Visible 		= 	false;
			mUpdate.OnClick 	+= 	updateClick;
		}
		
		private GUIPersonalDetailsItems mPersonalDetailsItems;
		private GUIButton mUpdate;
		private GUILoadingAnimation mLoadingAnimation;
		private GUIEditButton mEditButton;
		private GUIImage mBackGround;
		
		/// <summary>
		/// True while the details are unlocked. editClick flips it, and a successful update sets it
		/// back to false.
		/// </summary>
		private bool mEditable;
		
		private AppCustomerDetailsDataRequest mRequest;
		
		
		private void updateClick ()
		{
            mLoadingAnimation.Visible = true;
            mUpdate.Visible = false;
			// The request is built from the items' current values after the button is hidden, so
			// it cannot be clicked again until the reply arrives.
			mRequest = mPersonalDetailsItems.CreateUpdateRequest();
			Game.Model.MyAccountModel.UpdatePersonalDetails( mRequest, RequestEnded);
      
		}
		
		private void RequestEnded (AppCustomerDetailsDataRequest request)
		{
			// Replies for any other request are ignored. mRequest is cleared at the end, so a
			// repeated reply for this request is ignored as well.
			if(mRequest != request)
				return;
			mLoadingAnimation.Visible = false;
			mUpdate.Visible = true;
            
			// On error the notification is shown and the form stays in edit mode with Update
			// visible, so the user can retry. If neither branch applies, only the button is
			// restored.
			if(mRequest.Errors != null)
			{
				Game.Model.ShowNotification("error", mRequest.Errors);
			}else if(mRequest.IsSucceful)
			{
				mEditable = false;
				mPersonalDetailsItems.ToogleLock(true);
				mUpdate.Visible = false;
				mPersonalDetailsItems.RefreshData();
			}
			mRequest = null;
		}
		
		private void editClick ()
		{
			// ToogleLock gets the old mEditable value, so leaving edit mode (true) locks the items
			// and entering it (false) unlocks them.
			mPersonalDetailsItems.ToogleLock(mEditable);
			mEditable = !mEditable;
			if(!mEditable)
			{
				mUpdate.Visible = false;
				// Leaving edit mode without updating reloads the items, just as a successful
				// update does.
				mPersonalDetailsItems.RefreshData();
			}else{
				mUpdate.Visible = true;
			}
		}
		

	}
}
