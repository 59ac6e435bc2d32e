/*
 * Holds a fixed set of game states keyed by name and drives one current state at a time. Switches
 * are requested with SwitchState and applied at the start of the next Update, so the outgoing
 * state finishes its frame before StateExit and the incoming StateEnter run. Start must be called
 * once after construction: it links each state to the machine, loads every state's resources and
 * enters the initial state. Dispose exits the current state and unloads all states.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
    public sealed class GameStateMachine : IDisposable
    {
        /// <summary>
        /// All the error types are private, so outside code can only catch them as Exception.
        /// </summary>
        private class GameStateMachineException : Exception
        {
            public GameStateMachineException()
                : base()
            {

            }
        }

        private class NotStartedException : GameStateMachineException
        {
            public NotStartedException()
                : base()
            {

            }
        }

        private class AlreadyStartedException : GameStateMachineException
        {
            public AlreadyStartedException()
                : base()
            {

            }
        }

        private class InvalidStateNameException : GameStateMachineException
        {
            public InvalidStateNameException()
                : base()
            {

            }
        }

        private class DupliateStateNameException : GameStateMachineException
        {
            public DupliateStateNameException()
                : base()
            {

            }
        }

        private bool mStarted;
        private Dictionary<String, GameState> mStates = new Dictionary<string, GameState>();
        private GameState mCurrentState;
        private String mNextState;
        private object[] mNextArgs;
        private string mPrevState;

        /// <summary>
        /// A repeated name makes Dictionary.Add throw ArgumentException, which is rethrown as the
        /// duplicate-name error. A null name is rethrown the same way, since ArgumentNullException
        /// derives from ArgumentException. An initial name that is not in the set throws the
        /// invalid-name error.
        /// </summary>
        public GameStateMachine(String initialStateName, params GameState[] states)
        {
            try
            {
                foreach (GameState state in states)
                {
                    mStates.Add(state.Name, state);
                }
            }
            catch (ArgumentException)
            {
                throw new DupliateStateNameException();
            }

            GameState initial = null;
            if (!mStates.TryGetValue(initialStateName, out initial))
            {
                throw new InvalidStateNameException();
            }
            mCurrentState = initial;
        }

        /// <summary>
        /// Applies at most one pending switch. A missing argument array becomes an empty one, so
        /// StateEnter never receives null. The pending fields are cleared afterwards so the switch
        /// happens once.
        /// </summary>
        private void DoNextState()
        {
            if (mNextState != null)
            {
                if (mNextArgs == null)
                {
                    mNextArgs = new object[] { };
                }
                mCurrentState.StateExit();
                mCurrentState = mStates[mNextState];
                mCurrentState.StateEnter(mNextArgs);
                mNextState = null;
                mNextArgs = null;
            }
        }

        public string PrevState { get { return mPrevState; } }

        public void Update()
        {
            DoNextState();
            if (mCurrentState == null)
            {
                throw new InvalidStateNameException();
            }
            mCurrentState.Update();
        }

        public void OnGUI()
        {
            if (mCurrentState == null)
            {
                throw new InvalidStateNameException();
            }
            mCurrentState.OnGUI();
        }

        /// <summary>
        /// While a switch is pending, later requests are dropped silently, so the first request
        /// wins. The name is checked here, which lets DoNextState index the dictionary directly.
        /// </summary>
        public void SwitchState(String stateName, params object[] args)
        {
            if (mNextState != null)
            {
                return;
            }

            if (!mStates.ContainsKey(stateName))
            {
                throw new InvalidStateNameException();
            }

            // Kept until the next accepted request or ClearPrevState, so the entered state can
            // read it during StateEnter.
            mPrevState = mCurrentState.Name;
            mNextArgs = args;
            mNextState = stateName;
        }

        public void ClearPrevState()
        {
            mPrevState = null;
        }

        public void Start(params object[] args)
        {
            if (mStarted)
            {
                throw new AlreadyStartedException();
            }

            mStarted = true;

            // Each state gets its Machine reference before its own LoadResources runs, and all
            // states are loaded before the initial state is entered.
            foreach (GameState state in mStates.Values)
            {
                state.Machine = this;
                state.LoadResources();
            }

            mCurrentState.StateEnter(args);
        }

        public void Dispose()
        {
            // Clearing the pending name discards any requested switch. Afterwards the current
            // state is null, so further Update or OnGUI calls throw.
            mNextState = null;
            mCurrentState.StateExit();
            mCurrentState = null;

            foreach (GameState state in mStates.Values)
            {
                state.UnloadResources();
            }
        }

        public void ScreenSizeChange()
        {
            if (!mStarted)
            {
                throw new NotStartedException();
            }

            // All states are notified, including inactive ones.
            foreach (GameState state in mStates.Values)
            {
                state.OnScreenSizeChanged();
            }
        }
    }

}
