/*
 * Single-game selection: a game name from the input is resolved through MainModel.GetGameLogic,
 * reported with index 0 through RaiseSelectedGameChanged, and the view is then refreshed.
 */
using System.Collections.Generic;
using AssemblyCSharp;

namespace AssemblyCSharp
{
	public class AppSingleGameSelectionModel : AppGameSelectionModelBase
	{
		private IGameSelectionInput mInput;
		private IGameSelectionView mView;
		private GameLogicBase mSelectedGame;
		
		public AppSingleGameSelectionModel (AppMainModel mainModel, IGameSelectionInput input, IGameSelectionView view) : base (mainModel)
		{
			mInput = input;
			mView = view;
		}

		public override void InnerInitialize ()
		{
			mInput.GameSelected += GameSelected;
		}
		
		void GameSelected(string gameName)
		{
			mSelectedGame = MainModel.GetGameLogic(gameName);
			RaiseSelectedGameChanged(0, mSelectedGame);
			mView.RefreshView();
		}
		
		/// <summary>
		/// The resolved logic is stored as is, so a name that did not resolve leaves this sequence
		/// empty.
		/// </summary>
		public override IEnumerable<GameLogicBase> SelectedGames 
		{
			get
			{
				if (mSelectedGame == null)
				{
					yield break;
				}
				yield return mSelectedGame;
			}
		}

	}
}
