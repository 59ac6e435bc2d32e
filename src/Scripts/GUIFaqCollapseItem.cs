/*
 * Shows one FAQ answer as the collapsible, word-wrapped body under a FAQ header row. The scroll
 * list sizes it through GetHeight, and when it opens or closes it calls SetCollapsed on its parent
 * row.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIFaqCollapseItem : GUIDataListCollapseItemBase, IScrollListHeight
	{
		public GUILabel Label { get; private set; }
		
		public GUIFaqCollapseItem (PrivotiaApplicationBase app) : 
			base(app,AppLayoutNames.Unity_FAQ_Tab_Text,AppLayoutNames.Unity_FAQ_Tab_Text,null,true,true)
		{
			AddChild( Label = new GUILabel(app,AppLayoutNames.Unity_Tab_Text,string.Empty,app.Resources.FaqCollapseItemFont));
			Label.WordWrap = true;
			Label.OverrideMatcher = new GUIRelativeDistanceMatcher( app );
			Label.Alignment = TextAnchor.UpperLeft;
			SetGuiToAnimateList();
		}
		
		protected override void InnerGraphRequest ()
		{
		}
		
		protected override void AnimateGui (GUIAnimationInfo animInfo)
		{
			//Not used for this gui
		}
		
		#region IScrollListHeight implementation
		
		/// <summary>
		/// Height is the label's wrapped text height at its inner width, plus the label's top and
		/// bottom insets within the outer rect built from the default aspect ratio.
		/// </summary>
		public float GetHeight (float width)
		{
			float x = width;
			float y = width * this.DefaultSizeY / this.DefaultSizeX;
			Rect outsideRect = new Rect(0,0, width , y);
			Rect insideRect = GetComponentPosition(Label,outsideRect);
			width = insideRect.width;
			float insideHeight = Label.MessureHeight(Label.Text,width);
			insideHeight += insideRect.y;
			insideHeight += ( outsideRect.yMax - insideRect.yMax );
			
			return insideHeight;
		}
		
		public void FillFromString( string assetDescription )
		{
			assetDescription = GameCommon.StripHtml(assetDescription);
			
			Label.Text = assetDescription;
		}
		
		#endregion

		public override float CollapseStart (bool open)
		{
			base.CollapseStart(open);
			// The parent must be a GUIFaqListItem; any other parent type makes the cast throw.
			if( Parent != null)
			{
				((GUIFaqListItem)Parent).SetCollapsed(open);
			}
			return 0;
		}
		public override void CollapseEnd (bool open)
		{
			base.CollapseEnd(open);
		}
		
	}
}
