/*
 * Decides which screens may be entered and tells listeners when that may have changed. A screen is
 * blocked if it is in the disabled set, which holds the logged-out restrictions while no user is
 * logged in, or in the invisible set built from config. Login, logout and connection
 * initialization each call RefreshDisabled, which raises ScreensChanged so listeners can query
 * CanTransition again. ForceSelectScreen records the current screen and raises ScreenSelected.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class AppScreenPermissionModel : AppInnerModelBase
	{
		string mCurrentScreen;
		
		string[] DefaultScreens = new string[]{"trade", "assetindex"};
		string[] mLoggedOutNotAllowed = new string[]{"openpositions", 
			"bankingHistory", "MyAccount", "Exit"};
		
		/// <summary>
		/// The asset index icon is hidden by config alone. Games hidden by config are yielded only
		/// once platform settings exist, so before settings arrive no game is blocked here.
		/// </summary>
		IEnumerable<string> GetInvisibleScreens()
		{
			if (!MainModel.Config.HasAssetIndex)
			{
				yield return "MainScreenIconAssetIndex";
			}
			
			AppPlatformSettings settings = MainModel.Connection.Settings;
			if (settings == null)
			{
				yield break;
			}
			
			foreach (var logic in MainModel.SupportedGames)
			{
				if (!MainModel.Config.IsGameVisible(logic))
				{
					yield return logic;
				}
			}
		}
		
		IEnumerable<string> GetDisabledScreens()
		{
			if (!MainModel.Connection.IsLoggedIn)
			{
				foreach (var s in mLoggedOutNotAllowed)
				{
					yield return s;
				}
			}
		}
		
		/// <summary>
		/// Both sets are rebuilt on each call, so the answer follows the current login and config
		/// state. Enumerable.Contains uses the default case-sensitive string comparison:
		/// "MyAccount" is blocked while logged out, but "myaccount" is not.
		/// </summary>
		public virtual bool CanTransition(string to)
		{
			// check in disabled
			if (System.Linq.Enumerable.Contains(GetDisabledScreens(), to))
			{
				return false;
			}

			// check in invisibles
			if (System.Linq.Enumerable.Contains(GetInvisibleScreens(), to))
			{
				return false;
			}
			
			return true;
		}
		
		public event Action ScreensChanged;
		public event Action<string> ScreenSelected;
		
		public AppScreenPermissionModel (AppMainModel model) : base(model)
		{
		}

		

		
		public override void InnerInitialize ()
		{
			MainModel.Connection.OnLoggedIn += (object sender, PlatformLoggedInEventArgs e) =>
			{
				RefreshDisabled();
			};
			
			MainModel.Connection.OnLoggedOut += (object sender, EventArgs e) =>
			{
				RefreshDisabled();
			};
			
			MainModel.Connection.OnInitialized += (sender, e) => 
			{
				RefreshDisabled();
			};
		}
		
		void RefreshDisabled()
		{
			if (ScreensChanged != null)
			{
				ScreensChanged();
			}
			
			if (mCurrentScreen != null)
			{
				if (!CanTransition(mCurrentScreen))
				{
				}
			}
		}
		
		
		
		/// <summary>
		/// Tries "trade" before "assetindex" and selects the first that CanTransition allows. If
		/// neither is allowed, nothing is selected.
		/// </summary>
		void TransitionDefault()
		{
			for (int i = 0; i < DefaultScreens.Length; ++i)
			{
				if (CanTransition(DefaultScreens[i]))
				{
					ForceSelectScreen(DefaultScreens[i]);
					return;
				}
			}
		}
		
		public void ForceSelectScreen(string name)
		{
			mCurrentScreen = name;
			if (ScreenSelected != null)
			{
				ScreenSelected(name);
			}
		}
	}
}
