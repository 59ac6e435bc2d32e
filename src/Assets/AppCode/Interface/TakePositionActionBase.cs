/*
 * Abstract base for platform actions that take a position. Subclasses turn a result into a
 * platform position, supply an empty result, and say whether cancelling is allowed.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public abstract class TakePositionActionBase : TakePlatformActionBase
    {
        public TakePositionActionBase(IPlatformConnection connection)
            : base(connection)
        {

        }

        public abstract AppPlatformPositionBase PositionFromResult(AppPositionResultBase result);
        public abstract AppPositionResultBase CreateEmptyPosition();
        public abstract bool AllowCancel { get; }
    }
}
