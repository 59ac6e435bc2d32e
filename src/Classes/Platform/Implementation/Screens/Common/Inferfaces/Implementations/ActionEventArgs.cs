/*
 * Carries the outcome of a platform action to event handlers: the error text, the action that ran
 * and its untyped result, all fixed at construction.
 */
using System;

using LitJson;

namespace AssemblyCSharp
{
    public class ActionEventArgs : EventArgs
    {
        public ActionEventArgs(string error, TakePlatformActionBase action, object actionResult)
        {
            Error = error;
            Action = action;
            ActionResult = actionResult;
        }

        public string Error { get; private set; }
        public TakePlatformActionBase Action { get; private set; }
        public object ActionResult { get; private set; }
    }
}
