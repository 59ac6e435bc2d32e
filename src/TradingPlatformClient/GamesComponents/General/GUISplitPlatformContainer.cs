/*
 * Base for a platform panel split into a top view and a graph view. Both views are created through
 * abstract factory methods in the constructor and added as children. ShutDown and TurnOn are
 * forwarded to the graph view.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public abstract class GUISplitPlatformContainer:GUIAbstractPlatformOptionContainer
    {
        protected abstract GUIAbstractPlatformTopView CreateTopView();

        protected abstract GUIAbstractPlatformGraphView CreateGraphView();

        public GUISplitPlatformContainer(PrivotiaApplicationBase app,string name, string layoutName,int maxAssets)
            :base(app,name,layoutName,maxAssets)
        {
            // These overrides run inside the base constructor, before the derived constructor body
            // has run, so they must not rely on fields that body sets.
            this.AddChild(this.TopView = this.CreateTopView());
            this.AddChild(this.GraphView = this.CreateGraphView());
        }

        public GUIAbstractPlatformTopView TopView
        {
            get;
            private set;
        }

        public GUIAbstractPlatformGraphView GraphView
        {
            get;
            private set;
        }

        public override void ShutDown()
        {
            base.ShutDown();
            GraphView.ShutDown();
        }

        public override void TurnOn()
        {
            GraphView.TurnOn();
        }

    }
}
