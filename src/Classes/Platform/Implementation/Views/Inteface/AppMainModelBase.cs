/*
 * Provides the shared lifecycle for the main model: a task scheduler made in the constructor, a
 * set of registered inner models, and a fixed call order. Initialize runs the derived
 * InnerInitialize, then Initialize on every registered model, then PostInitialize. Update runs the
 * scheduler, then the derived UpdateDerived, then Update on every registered model.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
    public abstract class AppMainModelBase
    {
        public AppMainModelBase()
        {
            // CreateTaskSchdueler is virtual and runs from the base constructor, before any
            // derived constructor body, so an override must not rely on fields that body sets.
            mTaskSchdueler = CreateTaskSchdueler();
        }

        /// <summary>
        /// A set, so registering the same model twice has no effect; adding a model while
        /// InitializeAllModels or Update is enumerating throws InvalidOperationException.
        /// </summary>
        private HashSet<AppInnerModelBase> mModels = new HashSet<AppInnerModelBase>();
        private ITaskSchdueler mTaskSchdueler;

        public void RegisterModel(AppInnerModelBase model)
        {
            mModels.Add(model);
        }

        protected virtual ITaskSchdueler CreateTaskSchdueler()
        {
            return new SimpleTaskSchdueler();
        }

        public void Initialize()
        {
            InnerInitialize();
            InitializeAllModels();
            PostInitialize();
        }

        public void InitializeAllModels()
        {
            foreach(AppInnerModelBase model in mModels)
            {
                model.Initialize();
            }
        }

        protected virtual void PostInitialize()
        {
        }

        public abstract void InnerInitialize();

        public void SchedualAction(int delay, Action<object> action, object state)
        {
            // The delay is in milliseconds, so 1500 becomes a 1.5 second span.
            TimeSpan span = TimeSpan.FromMilliseconds(delay);

            mTaskSchdueler.ScheduelTask(span, action, state);
        }

        public void Update()
        {
            mTaskSchdueler.Update();
            UpdateDerived();

            foreach(AppInnerModelBase model in mModels)
            {
                model.Update();
            }
        }

        public abstract void UpdateDerived();
    }
}
