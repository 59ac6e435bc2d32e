/*
 * Pairs variant of the binary platform: it swaps in the pairs side container and reports "pairs"
 * as its platform name, while the graph view comes straight from the base.
 */
namespace AssemblyCSharp
{
public class GUIContainerPairs : GUIContainerPlatformBinary
{
	public GUIContainerPairs (PrivotiaApplicationBase app, string name, AppBinaryGame game) : base(app, name, game)
		{}
	
	protected override GUIBinarySideContainerBase CreateSideContainer (PrivotiaApplicationBase app)
	{
		return new GUIPairsPlatformSideContainer(app, this);
	}
	
	public override string PlatfromName
	{
		get { return "pairs";	}
	}
	
	protected override GUIAbstractPlatformGraphView CreateGraphView ()
	{
		return base.CreateGraphView ();
	}
}
}
