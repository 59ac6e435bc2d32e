/*
 * Shows the user's name and account number in the bottom bar, starting with the guest text; the
 * account label shows only when the config enables it. Initialize hooks the user model's login and
 * logout events to RefreshName.
 */
using UnityEngine;

namespace AssemblyCSharp
{
public class GUIContainerUser : GUIBackgroundLayoutPanel, IMVCItem
{
	GUILabel mName;
	GUILabel mAccountNo;
	GUIImage mUserIcon;
	
	public GUIContainerUser(PrivotiaApplicationBase app) : 
		base(app, AppLayoutNames.Unity_Container_Name, AppLayoutNames.Unity_Container_Name, null)
	{
		AddChild(mName = new GUILabel(app, AppLayoutNames.Unity_Btm_Name, string.Empty, app.Resources.ContainerUserNameFont));
		AddChild(mAccountNo = new GUILabel(app, AppLayoutNames.Unity_Btm_AccountNo, string.Empty, app.Resources.ContainerUserFont));
		
		mName.Alignment = TextAnchor.MiddleLeft;
		mAccountNo.Alignment = TextAnchor.MiddleLeft;


		AddChild(mUserIcon = new GUIImage(app, AppLayoutNames.Unity_Btm_UserPic, app.Resources.SpriteSheetCommon.Unity_Btm_UserPic.Name));

        mName.SetResourceText("NoLoginGuest");
		mAccountNo.Visible = app.Config.AccountNumberGui;
	}
	
	public void Initialize()
	{
		Game.Model.UserModel.OnLoggedIn += (sender, e) => 
		{
			RefreshName();
		};
		
		Game.Model.UserModel.OnLoggedOut += (sender, e) => 
		{
			RefreshName();
		};
	}
	
	/// <summary>
	/// When the model has customer data, the name joins first and last name with null parts as
	/// empty, and the account label gets the "accountNumber " key with the id appended. Without
	/// that data, the guest text returns and the account text clears.
	/// </summary>
	public void RefreshName()
	{
		var data = Game.Model.CustomerSpecificData;
		if(data != null)
		{
			mName.Text = GameCommon.NullToEmpty(data.FirstName) + " " +
				GameCommon.NullToEmpty(data.LastName);
			mAccountNo.SetResourceText("accountNumber " + data.id);
		}
		else
		{
			mName.SetResourceText("NoLoginGuest");
			mAccountNo.Text = string.Empty;
		}
	}
	
	
}
}
