/*
 * Abstract background panel that only passes its constructor arguments to the base.
 */
namespace AssemblyCSharp
{
    public abstract class GUIAbstractPlatformTopView : GUIBackgroundLayoutPanel
    {
        public GUIAbstractPlatformTopView(PrivotiaApplicationBase app, string name, string layoutName, string backgroundName) : base(app, name, layoutName, backgroundName)
        {
        }

    }
}
