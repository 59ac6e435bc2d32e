/*
 * Base for tabbed screens: subclasses supply tab items and a parallel array of components, and
 * selecting tab i shows component i and hides the rest. OnLayout places the components to the
 * right of the left-hand tab strip. Reset rebuilds both arrays and swaps the components in, while
 * ResetOnlyMultiSelectItems rebuilds just the tabs. Both then select the first tab and invoke it.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public abstract class GUIMultiselectContainer : GUILayoutPanel
	{
		IGUIMultiSelectItem[] mMultiSelectItems;
		/// <summary>
		/// Matched to tabs by index; null entries are skipped everywhere, which leaves that tab
		/// with nothing shown.
		/// </summary>
		protected GUIComponent[] mComponents;
		protected abstract IGUIMultiSelectItem[] CreateMultiSelectItems ();
		protected abstract GUIComponent[] CreateMultiSelectComponents ();

		public GUIMultiSelect MultiSelect{ get; private set; }
		GUIImage mBackground;
	
		public GUIMultiselectContainer (PrivotiaApplicationBase app, string name) : base(app, name, AppLayoutNames.Unity_Screen_Container)
		{
	
			AddChild (mBackground = new GUIImage (app, "Fill", app.Resources.ScreenBackground.Name));
			// Both factory methods run from this base constructor, before any subclass constructor
			// body.
			mMultiSelectItems = CreateMultiSelectItems ();
			mComponents = CreateMultiSelectComponents ();
			
			// Button items are centered; other item types are left as created.
			foreach(IGUIMultiSelectItem item in mMultiSelectItems) {
				if(item is ButtonMultiSelectItem) {
					(item as ButtonMultiSelectItem).Alignment = TextAnchor.MiddleCenter;
				}
			}
			
			foreach(var comp in mComponents){
				if(comp != null)AddChild(comp);
			}
			AddChild (MultiSelect = new GUIMultiSelect (app, AppLayoutNames.Unity_Multiselect_Tabs_Left, mMultiSelectItems));
			MultiSelect.OnItemSelected += selected;

			MultiSelect.OverrideMatcher = new GameCustomAnchorMatcher(new Vector2(0.0f, 0.0f));
		}
		
		protected void ResetOnlyMultiSelectItems () {
			mMultiSelectItems = CreateMultiSelectItems ();
			foreach(IGUIMultiSelectItem item in mMultiSelectItems) {
				if(item is ButtonMultiSelectItem) {
					(item as ButtonMultiSelectItem).Alignment = TextAnchor.MiddleCenter;
				}
			}
			
			MultiSelect.ResetItems(mMultiSelectItems);
			if(mMultiSelectItems.Length>0) {
				MultiSelect.SelectAndInvoke(mMultiSelectItems[0].Id);
			}
		}
		
		protected void Reset () {
			foreach(var comp in mComponents){
				if(comp != null)RemoveChild(comp);
			}
			
			mMultiSelectItems = CreateMultiSelectItems ();
			mComponents = CreateMultiSelectComponents ();
			
			foreach(IGUIMultiSelectItem item in mMultiSelectItems) {
				if(item is ButtonMultiSelectItem) {
					(item as ButtonMultiSelectItem).Alignment = TextAnchor.MiddleCenter;
				}
			}
			
			foreach(var comp in mComponents){
				if(comp != null)AddChild(comp);
			}
			
			MultiSelect.ResetItems(mMultiSelectItems);
			// Selecting with invoke runs ItemSelected, so the first component becomes visible;
			// with no tabs, nothing is selected.
			if(mMultiSelectItems.Length>0) {
				MultiSelect.SelectAndInvoke(mMultiSelectItems[0].Id);
			}
		}

		protected virtual void ItemSelected (MultiSelectItemSelectedEventArgs e)
		{
			for (int i = 0; i < mComponents.Length; i++) {
				var component = mComponents [i];
				if(component == null){continue;}
				
				// A tab index with no matching component hides all of them.
				if (i == e.Index) {
					component.Visible = true;
				} else {
					component.Visible = false;
				}
			}
		}

		void selected(object sender, MultiSelectItemSelectedEventArgs e){
			ItemSelected(e);
		}
		
		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			foreach(var comp in mComponents){
				if(comp != null){
					// Each component keeps its right and bottom edges but starts at the tab
					// strip's right edge and top, so it fills the area beside the tabs.
					Rect adjustedSize = comp.Position;
					Rect pos = adjustedSize;
					pos.xMax = adjustedSize.xMax;
					pos.yMax = adjustedSize.yMax;
					pos.xMin  = MultiSelect.Position.xMax;
					pos.yMin  = MultiSelect.Position.y;
					comp.Position = pos;
				}
			}
		}
	}
}
