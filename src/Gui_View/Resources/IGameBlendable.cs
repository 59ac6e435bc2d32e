/*
 * Exposes a float blend factor that can be read and written.
 */
namespace AssemblyCSharp
{
	public interface IGameBlendable {
		float BlendFactor { get; set; }
	}
}
