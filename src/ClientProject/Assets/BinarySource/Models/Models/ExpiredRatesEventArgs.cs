/*
 * Event arguments carrying an expired-rates action with its error and result, all fixed at
 * construction, plus a Data sequence that stays settable afterward.
 */
using System;

using System.Collections.Generic;

namespace AssemblyCSharp
{
    public class ExpiredRatesEventArgs : EventArgs
    {
        public GetExpiredRatesAction Action { get; private set; }

        public AppExpiredRatesObject Result { get; private set; }

        public IEnumerable<AppExpiredRatesInnerObject> Data { get; set; }

        public string Error { get; private set; }

        public ExpiredRatesEventArgs(GetExpiredRatesAction action, string error, AppExpiredRatesObject result)
        {
            Error = error;
            Result = result;
            Action = action;
        }

    }
}
