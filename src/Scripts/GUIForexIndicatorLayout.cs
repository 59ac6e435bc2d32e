
/*
 * Layout panel bound to the forex status indicator layout, adding no behavior.
 */
namespace AssemblyCSharp
{
	public class GUIForexIndicatorLayout : GUILayoutPanel
	{
		public GUIForexIndicatorLayout(PrivotiaApplicationBase app ,string name) 
			: base( app , name , AppLayoutNames.Unity_Forex_Status_Indicator)
		{
		}
	}
}
