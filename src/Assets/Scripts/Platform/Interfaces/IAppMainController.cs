/*
 * Gathers the input side of the main dialogs, from sell, rollover and double-up to asset and game
 * selection, take-position, position data and login, plus an Idle event; each input has a matching
 * view in IAppMainView.
 */
using System;

namespace AssemblyCSharp
{
	public interface IAppMainController : IMVCItem{
		event Action Idle;

		IReloadableDataViewInput SellViewInput { get; }
		IOptionInput RolloverViewInput { get; }
		IAssetSelectionInput AssetSelectionInput { get; }
		ICancelConfirmationViewInput SimpleTakePositionInput { get; }
		ICancelConfirmationViewInput ForexTakePositionInput { get; }
		IGameSelectionInput GameSelectionInput { get; }
		IPositionDataInput PositionDataInput { get; }
		IDataViewInput DoubleupInput { get; }
		ILoginInput Login { get; }
	}
}
