/*
 * Abstract base for a model that tracks selected games keyed by plain-object indexes, with
 * subclasses reporting changes through RaiseSelectedGameChanged.
 */
using System;

using System.Collections.Generic;

namespace AssemblyCSharp
{
    public abstract class AppGameSelectionModelBase : AppInnerModelBase
    {
        public AppGameSelectionModelBase(AppMainModel mainModel)
            : base(mainModel)
        {
        }

        public abstract IEnumerable<GameLogicBase> SelectedGames { get; }

        public event Action<object, GameLogicBase> SelectedGameChanged;
        public event Action<object, GameLogicBase> PostSelectedGameChanged;

        /// <summary>
        /// Fires SelectedGameChanged before PostSelectedGameChanged, so post handlers run after all
        /// primary handlers have run.
        /// </summary>
        protected void RaiseSelectedGameChanged(object index, GameLogicBase item)
        {
            if (SelectedGameChanged != null)
                SelectedGameChanged(index, item);

            if (PostSelectedGameChanged != null)
                PostSelectedGameChanged(index, item);
        }
    }
}
