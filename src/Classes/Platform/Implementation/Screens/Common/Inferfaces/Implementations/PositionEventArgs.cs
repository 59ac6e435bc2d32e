/*
 * Carries the result of a position action to event handlers: the error text, the action, the
 * position result and the position it concerns, each set once in the constructor.
 */
using System;

using LitJson;

namespace AssemblyCSharp
{
    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(string error, TakePositionActionBase action, AppPositionResultBase positionResult, AppPlatformPositionBase position)
        {
            Error = error;
            Action = action;
            PositionResult = positionResult;
            Position = position;
        }

        public string Error { get; private set; }
        public TakePositionActionBase Action { get; private set; }
        public AppPositionResultBase PositionResult { get; private set; }
        public AppPlatformPositionBase Position { get; private set; }
    }
}
