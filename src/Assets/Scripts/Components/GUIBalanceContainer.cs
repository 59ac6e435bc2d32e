/*
 * Shows the user's balance with a caption, plus an on/off button that hides or reveals the figure.
 * The whole panel is visible only while the connection reports a login, which it follows through
 * the connection's login and logout events. Initialize separately tracks the user model's login
 * state in mLoggedIn, and each Update uses that flag to choose between the model's balance and
 * zero.
 */
using UnityEngine;

namespace AssemblyCSharp
{
public class GUIBalanceContainer : GUIBackgroundLayoutPanel, IMVCItem
{
	public GUIBalanceContainer(PrivotiaApplicationBase app) : 
		base(app, AppLayoutNames.Unity_Container_Balance, AppLayoutNames.Unity_Container_Balance, null)
	{
		AddChild(mOnOff = new GUIButton(app, AppLayoutNames.Unity_Btm_OnOff, 
			app.Resources.SpriteSheetCommon.Unity_Btm_Off.Name, app.Resources.SpriteSheetCommon.Unity_Btm_On.Name));
		AddChild(mBalance = new GUILabel(app, AppLayoutNames.Unity_Btm_Total, string.Empty, app.Resources.BalanceContainerBalanceFont));
		AddChild(mBalanceCaption = new GUILabel(app, AppLayoutNames.Unity_Btm_TotalCaption, string.Empty, app.Resources.BalanceContainerFont));
		mBalanceCaption.SetResourceText("balance");

		mOnOff.OnClick += OnOffToogle;
        mOnOff.Toogle(true);
		
		app.Model.Connection.OnLoggedIn += OnLogged;
		app.Model.Connection.OnLoggedOut += OnLogged;
		
		Visible = app.Model.Connection.IsLoggedIn;
	}

	void OnLogged (object sender, System.EventArgs e)
	{
		Visible = Game.Model.Connection.IsLoggedIn;
	}
	
	GUIButton mOnOff;
	GUILabel mBalance;
	GUILabel mBalanceCaption;

	public void Initialize()
	{
		Game.Model.UserModel.OnLoggedIn += (sender, e) => 
		{
			mLoggedIn = true;
		};
		
		Game.Model.UserModel.OnLoggedOut += (sender, e) => 
		{
			mLoggedIn = false;
		};
	}

	decimal? mCurrentBalance = null;
	bool mLoggedIn;

	/// <summary>
	/// Runs every frame. When mLoggedIn is false or the model's balance is null, the label shows
	/// zero formatted as currency, so the figure is never blank.
	/// </summary>
	protected override void Update ()
	{
		base.Update ();
		mCurrentBalance = null;
		if(mLoggedIn)
		{
			mCurrentBalance = Game.Model.Balance;
		}
		if(mCurrentBalance == null)
		{
			mBalance.Text = Game.Model.FormatCurrency(0);
		}
		else
		{
			mBalance.Text = Game.Model.FormatCurrency(mCurrentBalance.Value);
		}
	}

	/// <summary>
	/// Bound to the button's click. The balance label follows the button's toggled state, while the
	/// caption stays visible.
	/// </summary>
	private void OnOffToogle()
	{
        mBalance.Visible = mOnOff.IsToggled;
	}
}
}
