/*
 * Carries an expired-positions answer to listeners: the action that asked, the game id, the result
 * and an error string. Only Data has a public setter, so it can be filled after construction.
 */
using System;

using System.Collections.Generic;

namespace AssemblyCSharp
{
    public class ExpiredPositionsEventsArgs : EventArgs
    {
        public GetExpiredPositionsAction Action { get; private set; }

        public string GameId { get; private set; }

        public AppExpiredPositionsObject Result { get; private set; }

        public IEnumerable<AppExpiredPositionBase> Data { get; set; }

        public string Error { get; private set; }

        public ExpiredPositionsEventsArgs(GetExpiredPositionsAction action, string gameId, string error, AppExpiredPositionsObject result)
        {
            Action = action;
            GameId = gameId;
            Error = error;
            Result = result;
        }

    }
}
