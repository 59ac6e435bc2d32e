/*
 * Builds the bottom bar from balance, user and time panels and one button that reads "login" while
 * logged out and "deposit" while logged in. Update polls the connection's login state each frame
 * and relabels or hides the button only when that state changes. loginClick branches on the same
 * state to start the login flow or open a deposit route. OnLayout shifts the user panel right when
 * the time and date text outgrow the time panel.
 */
using UnityEngine;

namespace AssemblyCSharp
{
public class GUIButtomContainer : GUIBackgroundLayoutPanel, IMVCItem
{
    public GUIBalanceContainer mBalance { get; private set; }
	public GUITimeContainer TimeContainer { get; private set;}
	GUIButton mDeposite;
	GUIContainerUser mUser;
	bool mIsLogin;
	

	public GUIButtomContainer(PrivotiaApplicationBase app) : 
		base(app, AppLayoutNames.Unity_Container_Details, AppLayoutNames.Unity_Container_Details, null)
	{
		AddChild(mBalance = new GUIBalanceContainer(app));
		AddChild(mUser = new GUIContainerUser(app));
		AddChild(TimeContainer = new GUITimeContainer(app));
		
		AddChild(mDeposite = new GUIButton(app, AppLayoutNames.Unity_Btm_BTN_Deposit, 
		                                   app.Resources.SpriteSheetCommon.Unity_Btm_BTN_Deposit.Name));
		mDeposite.HorizontalStretch = true;
		mDeposite.SetTextResources(app.Resources.BottomContainerButtonFont, TextAnchor.MiddleCenter, "login");
		mDeposite.OnClick += loginClick;
	}

	/// <summary>
	/// -1 means idle. OnInitialized sets it to 1, so Update counts from 1 to 0 on the next frame,
	/// requests a layout on the frame after, and ends at -1.
	/// </summary>
	int mNextUpdate = -1;
	
	public void Initialize()
	{
		Game.Model.Connection.OnInitialized += (sender, e) => 
		{
			mNextUpdate = 1;
		};
	}

	public override void OnLayout (Rect newPosition)
	{
		base.OnLayout (newPosition);
		
		// Example: time text 80 wide plus date text 60 wide, against a 120-wide time panel, gives
		// extra 20, so the user panel moves 20 to the right. Nothing moves when the text fits.
		var dtExtra = TimeContainer.Time.MessureText(TimeContainer.Time.Text).x + 
				TimeContainer.Date.MessureText(TimeContainer.Date.Text).x;
		
		var extra = dtExtra - TimeContainer.Position.width;

		if(extra > 0)
		{
			var pos = mUser.Position;
			pos.x += extra;
			mUser.Position = pos;
		}
	}

	protected override void Update ()
	{
		base.Update ();

		if(mNextUpdate >= 0)
		{
			if(mNextUpdate == 0)
			{
				RequestLayout();
			}
			mNextUpdate--;
		}
		
		// mIsLogin starts false, so a logged-in state on the first frame also triggers the switch
		// to "deposit".
		if(Game.Model.Connection.IsLoggedIn != mIsLogin)
		{
			mIsLogin = Game.Model.Connection.IsLoggedIn;
			if(mIsLogin)
			{
				mDeposite.SetTextResources(Game.Resources.BottomContainerButtonFont, TextAnchor.MiddleCenter, "deposit");
				if(!Game.Config.HideDepositOption)
				{
				}
				else
				{
					mDeposite.Visible = false;
				}
			}
			else
			{
				mDeposite.SetTextResources(Game.Resources.BottomContainerButtonFont, TextAnchor.MiddleCenter, "login");
				mDeposite.Visible = true;
			}
		}
	}
	
	
	void loginClick()
	{
		if(!Game.Model.Connection.IsLoggedIn)
		{
			Game.Model.UserModel.StartLoginFlow();
		}
		else
		{
			if(!Game.Config.HideDepositOption)
			{
				// A redirect that is null, empty or "-" counts as unset and falls back to the
				// in-app deposit screen. Otherwise the URL opens externally, with "?customerId="
				// and the customer id appended when the model config asks for it.
				if(Game.Config.UnsecureDepositeRedirect != null && Game.Config.UnsecureDepositeRedirect != "-" 
					&& Game.Config.UnsecureDepositeRedirect != string.Empty)
				{
					string gid = string.Empty;
					
					if(Game.Model.Config.UnsecureDepositeRedirectIncludeCustomerId)
					{
						gid = gid + "?customerId=" + Game.Model.CustomerSpecificData.id.Value;
					}
					
					Application.OpenURL(Game.Config.UnsecureDepositeRedirect + gid);
				}
				else
				{
					(Game as PrivotiaApplication).MainScreen.GoToDepositScreen();
				}
			}
		}
	}
	
}
}
