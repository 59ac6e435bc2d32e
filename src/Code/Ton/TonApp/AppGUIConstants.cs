/*
 * Holds a single public GUIInterpolatorInfo field and has no behaviour of its own.
 */
namespace AssemblyCSharp
{
	public class AppGUIConstants
	{
        public GUIInterpolatorInfo ListCollapseInterpolator;
    }
}
