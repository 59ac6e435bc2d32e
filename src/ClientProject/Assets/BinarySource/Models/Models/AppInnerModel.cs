namespace AssemblyCSharp
{
    /// <summary>
    /// All app module inherit this class.
    /// holds a refernace to the main model.
    /// </summary>
    public abstract class AppInnerModelBase : IMVCItem
    {
        /// <summary>
        /// Construction alone registers the model with the main model, so mainModel must not be
        /// null.
        /// </summary>
        public AppInnerModelBase(AppMainModel mainModel)
        {
            MainModel = mainModel;
            mainModel.RegisterModel(this);
        }

        /// <summary>
        /// Get the main model of this app.
        /// </summary>
        public AppMainModel MainModel { get; private set; }

        private bool mInitialized = false;

        /// <summary>
        /// Check whether initialize wasn't already called, and if it wasn't calls OnIniialize
        /// </summary>
        public void Initialize()
        {
            if (mInitialized)
                return;

            // The flag is set before InnerInitialize. A re-entrant call is a no-op, and a throwing
            // InnerInitialize is not retried.
            mInitialized = true;

            InnerInitialize();

        }

        public abstract void InnerInitialize();

        public virtual void Update()
        {
        }
    }
}
