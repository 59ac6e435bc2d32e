/*
 * Abstract background panel for a platform graph whose subclasses implement switching on and off
 * and showing a graph data request; Initialize does nothing.
 */
using AssemblyCSharp;

namespace AssemblyCSharp
{
    public abstract class GUIAbstractPlatformGraphView : GUIBackgroundLayoutPanel,IMVCItem
    {

        public GUIAbstractPlatformGraphView(PrivotiaApplicationBase app, string name, string layoutName, string backgroundName) : base(app, name, layoutName, backgroundName)
        {
        }

        #region Platform

        public void Initialize()
        {
        }

        public abstract void TurnOn();

        public abstract void ShutDown();

        public abstract void SetAsset(AppGraphDataRequest request);

        #endregion

    }
}
