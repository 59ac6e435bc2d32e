/*
 * Screen-filling panel with the common screen background that hosts one child, built by the
 * subclass's CreateInnerItem and stretched to fill the panel.
 */
using UnityEngine;


namespace AssemblyCSharp
{
	public abstract class GUIInnerItemContainer<T> : GUIBackgroundLayoutPanel where T : GUIComponent
	{
		protected abstract T CreateInnerItem (PrivotiaApplicationBase app, string name);

		public T InnerItem{ get; private set; }

		public GUIInnerItemContainer (PrivotiaApplicationBase app, string name) : base (app, name, AppLayoutNames.Unity_Screen_Fill, app.Resources.ScreenBackground.Name)
		{
			AddChild (InnerItem =  CreateInnerItem (app, AppLayoutNames.Unity_Bankong_History));
			InnerItem.OverrideMatcher = new GameStretchMatcher(); 
		}
	}
}
