/*
 * Shows one asset as a tappable row with a name label, an icon and a favorite toggle.
 * FillFromAssetData stores the game logic and asset data. That data then drives the name fitting
 * redone on every layout, and the logic object receives the favorite changes made when the toggle
 * is clicked. A tap anywhere on the row raises OnClickWithArgs with the row as sender.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIAssetListItem : GUIBackgroundLayoutPanel , IGUIClickable
	{
		AppPlatformAssetData mAssetData;
		GUIButton mFavoriteToogle;
		GUIImage mIcon;
		GUILabel mName;
		GUIButton mClickable;
		GameLogicBase mLogic;
		
		public GUIAssetListItem( PrivotiaApplicationBase app , string name) :
			base( app , name , AppLayoutNames.Unity_Layout_Asset ,
				app.Resources.SpriteSheetCommon.Unity_Layout_Expendable_Line.Name , true , true)
		{
			DefaultMatcher = new GameProportionalStrechLayoutMatcher();
			
			AddChild(mClickable = new GUIButton(app ,"Fill", null));
			mClickable.OnClick += ItemClicked;
			AddChild( mFavoriteToogle = new GUIButton( app , AppLayoutNames.Unity_Check_Favorite,
					app.Resources.SpriteSheetCommon.Unity_Check_Favorite.Name ,
					app.Resources.SpriteSheetCommon.Unity_Check_Favorite_Active.Name));
			
			mFavoriteToogle.Toogle(false);
			mFavoriteToogle.OnClick += ToggleClick;
			AddChild(mIcon = new GUIImage(app , AppLayoutNames.Unity_Image_Flag , null , true));
			AddChild(mName = new GUILabel(app , AppLayoutNames.Unity_Label_AssetName ,
				string.Empty , app.Resources.AssetItemDefaultFont));
			mName.WordWrap = true;
			mName.TextClip = true;
			Background.Visible = false;
		}
		
		
		public event EventHandler OnClickWithArgs;
		
		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			CheckNameSize();
		}
		
		/// <summary>
		/// Re-sets the full name before measuring, so a name cut during an earlier, smaller layout
		/// is restored. Text wider or taller than the row is top-aligned. If its wrapped height
		/// still exceeds the row and it has more than 12 characters, it keeps its first 12 plus an
		/// ellipsis, so a 20-character name becomes 15.
		/// </summary>
		private void CheckNameSize()
		{
			if( mAssetData != null)
			{
				mName.SetResourceText(mAssetData.name);
			if( Position.width < mName.MessureText(mName.Text).x || Position.height < mName.MessureText(mName.Text).y)
			{
				mName.Alignment = TextAnchor.UpperLeft;
			}
			else
			{
				mName.Alignment = TextAnchor.MiddleLeft;
			}
				if( mName.MessureHeight(mName.Text,mName.Position.width  ) > Position.height && mName.Text.Length > 12)
				{
					mName.Text = mName.Text.Remove(12) + "...";
				}
			}
		}
		
		protected override void Update ()
		{
			mIcon.DoUpdate();
		}
		
		private void ItemClicked()
		{
			if( OnClickWithArgs != null)
			{
				OnClickWithArgs(this, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Before any asset is filled, the toggle is forced back off, so an empty row cannot stay
		/// marked. Without a logic object, the new state is shown but not stored.
		/// </summary>
		private void ToggleClick()
		{
			if( mAssetData == null )
			{
				mFavoriteToogle.Toogle(false);
				return;
			}
			if( mLogic != null )
			{
				mLogic.FavoriteAssets.SetFavorite((int)mAssetData.id.Value,mFavoriteToogle.IsToggled);
			}
		}
		
		public AppPlatformAssetData AssetData
		{
			get
			{
				return mAssetData;
			}
		}
		
		public bool IsFavorite()
		{
			return mFavoriteToogle.IsToggled;
		}
		
		public void FillFromAssetData( GameLogicBase logic , AppPlatformAssetData data )
		{
			mLogic = logic;
			mAssetData = data;
			string name = data.name;
			mName.SetResourceText(name);
			bool fav = false;
			fav = logic.FavoriteAssets.GetFavorite((int)mAssetData.id.Value);
			mFavoriteToogle.Toogle(fav);
			mIcon.DrawableName = Game.Model.GetAssetDrawable((int)data.id.Value,0,"assetIcon");
			CheckNameSize();
		}
		
		public void SetBackground(bool enable)
		{
			Background.Visible = enable;
			mName.Selected = enable;
		}
		
	}
}
