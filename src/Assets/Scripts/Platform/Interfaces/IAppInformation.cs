/*
 * Exposes game asset info keyed by integer asset id.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public interface IAppInformation {
		Dictionary<int, GameAssetInfo> Assets { get; }
	}
}
