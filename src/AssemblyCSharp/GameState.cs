/*
 * Base for one screen or mode run by GameStateMachine. The machine loads every state's resources
 * at start, calls StateEnter and StateExit around each switch, and calls Update and OnGUI only on
 * the current state.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
    public abstract class GameState
    {
        private String mName;
        private GameStateMachine mMachine;
        private PrivotiaApplicationBase mGame;

        /// <summary>
        /// Null until GameStateMachine.Start assigns it, which happens just before LoadResources.
        /// </summary>
        public GameStateMachine Machine { get { return mMachine; } internal set { mMachine = value; } }

        public PrivotiaApplicationBase Game { get { return mGame; } }

        public abstract void OnScreenSizeChanged();

        public String Name { get { return mName; } }

        public GameState(PrivotiaApplicationBase game, String name)
        {
            mGame = game;
            mName = name;
        }

        public virtual void Update()
        {

        }

        public virtual void OnGUI()
        {

        }

        public abstract void LoadResources();

        public abstract void UnloadResources();

        public abstract void StateEnter(params object[] args);

        public abstract void StateExit();
    }
}
