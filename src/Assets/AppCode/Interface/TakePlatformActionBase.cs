namespace AssemblyCSharp
{
    /**
     * One request to the platform. The connection fills the action's URL template (Config.GetActionUrl(ActionName))
     * through FormatUrl, adds the POST fields through FillPostForm, parses the answer into CreateResponseObject()
     * and hands it to ProccessResponse on the main thread (result null and errors set on failure), then calls OnDone.
    */
    public abstract class TakePlatformActionBase
    {
        public TakePlatformActionBase(IPlatformConnection connection)
        {
            Connection = connection;
        }

        protected IPlatformConnection Connection { get; private set; }

        // an action that needs a session is refused while logged out
        public bool IsValid
        {
            get
            {
                return IsDerivedValid && (!RequiresLogin || Connection.IsLoggedIn);
            }
        }

        public abstract string FormatUrl(string baseUrl, string toFormat, IPlatformConnection connection);

        // false: the request can't be made
        public abstract bool FillPostForm(HttpEnabledConnection.PlatformRequest form, IPlatformConnection connection);

        public abstract bool ForceSecure { get; }

        public virtual bool ForceValidation
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsPost
        {
            get
            {
                return true;
            }
        }

        public virtual bool RequiresLogin
        {
            get
            {
                return true;
            }
        }

        // true: the parsed answer is passed even when the platform reports an error, the action reads its errors itself
        public virtual bool ParseErrors
        {
            get
            {
                return false;
            }
        }

        public virtual IJsonParsable CreateResponseObject()
        {
            return new PlatformStringResult();
        }

        // true: the customer's trading state changed, the connection refreshes the customer data
        public virtual bool ProccessResponse(object result, string errors)
        {
            return false;
        }

        public virtual void OnDone()
        {
        }

        protected virtual bool IsDerivedValid
        {
            get
            {
                return true;
            }
        }

        public virtual string PlatformName
        {
            get
            {
                return string.Empty;
            }
        }

        // the key of the action's URL template
        public abstract string ActionName { get; }
    }
}
