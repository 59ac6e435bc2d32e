/*
 * Builds the two row kinds of an asset index list: a tappable header row showing an asset's name,
 * icon and a rotating arrow, and a collapsible body holding the word-wrapped description. When the
 * body opens or closes, its CollapseStart casts Parent to GUIAssetIndexListItem and calls
 * SetCollapsed, so the body must sit under such a header row. The scroll list sizes the body
 * through GetHeight, which measures the text last set by FillFromString.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace AssemblyCSharp
{

	public class GUIAssetIndexCollapseItem : GUIDataListCollapseItemBase, IScrollListHeight
	{
		GUILabel mLabel;
		float mSize;

		Regex mClearLines = new Regex(@"(\n|\r\n?){3,}");

		#region implemented abstract members of GUIDataListItemBase

		public GUIAssetIndexCollapseItem (PrivotiaApplicationBase app) : 
			base(app,string.Empty,AppLayoutNames.Unity_Asset_Details,app.Resources.SpriteSheetCommon.Unity_Black_bg.Name,true, true)
		{
			AddChild(mLabel = new GUILabel(app,AppLayoutNames.Unity_Label_Main_Text,string.Empty,app.Resources.AssetIndexDescriptionFont));
			mLabel.WordWrap = true;
			mLabel.OverrideMatcher = new GUIRelativeDistanceMatcher( app );
			mLabel.Alignment = TextAnchor.UpperLeft;
			SetGuiToAnimateList();
		}
		
		protected override void InnerGraphRequest ()
		{
		}
		
		protected override void AnimateGui (GUIAnimationInfo animInfo)
		{
			//Not used for this gui
		}
		
		#endregion
		
		#region IScrollListHeight implementation
		
		/// <summary>
		/// Rebuilds the outer rect from the layout's default aspect ratio and finds the label's
		/// inner rect within it. It then measures the wrapped text at the inner width and adds back
		/// the top and bottom insets. E.g. a 400x100 default at width 200 gives a 200x50 outer
		/// rect; with the label from y 10 to 40, a text height of 120 returns 120 + 10 + 10 = 140.
		/// </summary>
		public float GetHeight (float width)
		{
			//The parent is wrapping the control with the ratio of the parent
			//reverse the math 
			float x = width;
			float y = width * this.DefaultSizeY / this.DefaultSizeX;
			
			Rect outsideRect = new Rect(0,0, width , y);
			Rect insideRect = GetComponentPosition(mLabel,outsideRect);
			width = insideRect.width;
			float insideHeight = mLabel.MessureHeight(mLabel.Text,width);
			insideHeight += insideRect.y;
			insideHeight += ( outsideRect.yMax - insideRect.yMax );
			
			return insideHeight;
		}
		
		public void FillFromString( string assetDescription )
		{
			assetDescription = GameCommon.StripHtml(assetDescription);
			// Only this exact sequence of line breaks around a single space becomes one blank
			// line; other runs of line breaks stay as they are.
			assetDescription = assetDescription.Replace("\r\n\r\n \r\n\r\n" , "\n\n");
			mLabel.Text = assetDescription;
		}
		#endregion

		/// <summary>
		/// The cast throws if the parent is not a GUIAssetIndexListItem.
		/// </summary>
		public override float CollapseStart (bool open)
		{
			base.CollapseStart(open);
			if( Parent != null)
			{
				((GUIAssetIndexListItem)Parent).SetCollapsed(open);
			}
			return 0;
		}
		public override void CollapseEnd (bool open)
		{
			base.CollapseEnd(open);
		}
		
	}
	
	public class GUIAssetIndexListItem : GUIDataListItemBase
	{
		GUIImage mLogo;
		GUIImage mArrow;
		GUILabel mLabel;
		#region implemented abstract members of GUIDataListItemBase	
		public GUIAssetIndexListItem(PrivotiaApplicationBase app) : 
			base(app,string.Empty, AppLayoutNames.Unity_Asset_Row,
				app.Resources.SpriteSheetCommon.Unity_Layout_Expendable_Line_closed.Name,
				app.Resources.SpriteSheetCommon.Unity_Layout_Expendable_Line.Name)
		{
			AddChild(mTap = new GUIButton(app,"Fill",null));
			AddChild(mLogo = new GUIImage(app,AppLayoutNames.Unity_Image_Logo,null));
			AddChild(mArrow = new GUIImage(app,AppLayoutNames.Unity_Image_Collapse_Arrow,
				app.Resources.SpriteSheetCommon.Unity_Button_Arrow_down.Name));
			
			mArrow.Rotation = 180;
			AddChild(mLabel = new GUILabel(app,AppLayoutNames.Unity_Label_Name,string.Empty,app.Resources.AssetIndexListItemFont));
			mLabel.Alignment = TextAnchor.MiddleLeft;
			mTap.OnClick += selected;
		}
		
		#endregion
		/// <summary>
		/// Each call runs a half-second linear turn from a fixed start angle, not the current one:
		/// true turns 180 to 0, and false turns 0 to 180.
		/// </summary>
		public void SetCollapsed( bool isCollapsed )
		{
			if( isCollapsed )
			{
				mArrow.StartAnimation( 
					new GUIRotateAnimation( 180,0,new GUILinearInterpolator(0.5f)));
			}
			else
			{
				mArrow.StartAnimation( 
					new GUIRotateAnimation( 0,180,new GUILinearInterpolator(0.5f)));
			}
		}
		
		public void FillName( string name )
		{
			name = GameCommon.StripHtml(name);
			mLabel.Text = name;
			mLogo.DrawableName = Game.Model.GetAssetDrawable( Game.Model.GetAssetIdFromName(name),0,"assetIcon");
		}
		
		public string GetName()
		{
			return mLabel.Text;
		}
	}
}
